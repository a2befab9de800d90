/*
 * Wraps a Java object of the named Android class behind a C# handle: one constructor adopts an
 * existing native pointer, the other has the base wrapper create a new Java instance from a
 * GoogleApiClient argument.
 */
using System;
using Google.Developers;

namespace Com.Google.Android.Gms.Games
{
    public class Games_BaseGamesApiMethodImpl<R> : JavaObjWrapper where R : Com.Google.Android.Gms.Common.Api.Result
    {
        private const string CLASS_NAME = "com/google/android/gms/games/Games$BaseGamesApiMethodImpl";
        public Games_BaseGamesApiMethodImpl(IntPtr ptr) : base(ptr) { }

        public Games_BaseGamesApiMethodImpl(Com.Google.Android.Gms.Common.Api.GoogleApiClient arg_GoogleApiClient_1) : base()
        {
            CreateInstance(CLASS_NAME, new object[]{
				arg_GoogleApiClient_1,
			});
        }
	}
}
