// Starts the game as Unity would load a level: the level named by the first argument, played by
// commands read one a line from standard input.
using System;
using System.Globalization;
using Com.Google.Android.Gms.Common.Api;
using Com.Google.Android.Gms.Games;
using Google.Developers;

public static class Program
{
    public static void Main(string[] pArgs)
    {
        // With no argument the tutorial is played.
        string name = pArgs.Length > 0 ? pArgs[0] : "tutorial";
        if (name == "games-api")
        {
            // This path builds no level and reads no input.
            GamesApi();
            return;
        }
        if (name != "tutorial" && name != "impossible")
        {
            Console.Error.WriteLine("levels: tutorial, impossible, games-api");
            // Exits with code 2 after listing the valid names.
            Environment.Exit(2);
        }
        Level level = name == "tutorial" ? Level.Tutorial() : Level.Impossible();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Removing empty entries lets several spaces separate words, and a blank line yields
            // an empty command.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            switch (words.Length > 0 ? words[0] : "")
            {
                case "up":
                    level.Tap(true);
                    break;
                case "down":
                    level.Tap(false);
                    break;
                case "esc":
                    level.Escape();
                    break;
                case "shake":
                    level.Shake();
                    break;
                // Invariant culture makes "0.5" parse the same in any locale. A wait with a
                // missing or unreadable number falls through to the usage text.
                case "wait" when words.Length > 1 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
                    level.Wait(seconds);
                    break;
                default:
                    Console.WriteLine("commands: up, down, esc, shake, wait S");
                    // continue skips the state line, so only valid commands print one.
                    continue;
            }
            // Prints Level.ToString, the state after the command.
            Console.WriteLine(level);
        }
    }

    /// <summary>
    /// Wraps the library's class around objects of the stand-in VM and prints what the VM holds.
    /// </summary>
    static void GamesApi()
    {
        GoogleApiClient client = new GoogleApiClient(JavaVM.NewObject("com/google/android/gms/common/api/GoogleApiClient"));
        Games_BaseGamesApiMethodImpl<Result> created = new Games_BaseGamesApiMethodImpl<Result>(client);
        // The second wrapper is built from the first one's RawObject rather than from the client.
        Games_BaseGamesApiMethodImpl<Result> wrapped = new Games_BaseGamesApiMethodImpl<Result>(created.RawObject);
        Console.WriteLine($"created pointer {created.RawObject}, wrapped pointer {wrapped.RawObject}");
        // Lists every entry of JavaVM.Objects, numbered from 1, with its ClassName and its Args
        // joined by commas.
        for (int i = 0; i < JavaVM.Objects.Count; i++)
        {
            Console.WriteLine($"{i + 1}: {JavaVM.Objects[i].ClassName}({string.Join(", ", JavaVM.Objects[i].Args)})");
        }
    }
}
