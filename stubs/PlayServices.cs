// Stand-in for the Play services JNI wrapper, which can't be had here. No Java VM runs: the VM below
// only keeps a table of the objects created (class name and args) and hands out their pointers.
using System;
using System.Collections.Generic;
using System.Linq;
using Google.Developers;

namespace Google.Developers
{
    public static class JavaVM
    {
        /// <summary>
        /// The objects created, the pointer of each being its place in the table, counted from 1.
        /// </summary>
        public static readonly List<(string ClassName, object[] Args)> Objects = new List<(string, object[])>();

        public static IntPtr NewObject(string pClassName, params object[] pArgs)
        {
            Objects.Add((pClassName, pArgs));
            return Objects.Count;
        }
    }

    public class JavaObjWrapper
    {
        public IntPtr RawObject { get; private set; }

        public JavaObjWrapper()
        {
        }

        public JavaObjWrapper(IntPtr pPointer)
        {
            RawObject = pPointer;
        }

        /// <summary>
        /// Asks the VM for a new object of the class, wrappers passed as their pointers, and keeps its pointer.
        /// </summary>
        public void CreateInstance(string pClassName, object[] pArgs)
        {
            RawObject = JavaVM.NewObject(pClassName, pArgs.Select(a => a is JavaObjWrapper wrapper ? wrapper.RawObject : a).ToArray());
        }
    }
}

namespace Com.Google.Android.Gms.Common.Api
{
    public interface Result
    {
    }

    public class GoogleApiClient : JavaObjWrapper
    {
        public GoogleApiClient(IntPtr pPointer) : base(pPointer)
        {
        }
    }
}
