// The host example does the engine's part: it creates the AppLoader object as the game's first
// scene would, then runs frames of game time through the engine stand-in's frame driver.
// Usage: dotnet run --project host -- <seconds of game time>
using System.Globalization;
using SydaTia.Game;
using UnityEngine;

static class Program
{
    static int Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 10f;

        new GameObject("AppLoader").AddComponent<AppLoader>();
        FrameDriver.Run(seconds);

        // The player leaves the game: the engine reports the app losing focus and pausing.
        FrameDriver.SetApplicationFocus(false);
        FrameDriver.SetApplicationPause(true);
        return 0;
    }
}
