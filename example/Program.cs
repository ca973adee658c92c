using System;
using System.Globalization;
using System.IO;

namespace AutoCameraZoom.Example
{
    public static class Program
    {
        // Loads the plug-in from BepInEx/config under the current folder, then plays each argument
        // as a game event and prints the state, the camera distance and the minimap zoom after it.
        public static int Main(string[] args)
        {
            Host.LoadPlugin(Path.Combine(Directory.GetCurrentDirectory(), "BepInEx", "config"));
            var host = new Host();
            foreach (var gameEvent in args)
            {
                try
                {
                    host.Play(gameEvent);
                }
                catch (Exception e) when (e is ArgumentException || e is FormatException)
                {
                    Console.Error.WriteLine($"{e.Message}; events: frames:N ship:NAME stopship env:NAME ceiling:H noceiling");
                    return 1;
                }
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0,-24} {1,-18} camera {2,-7:0.###} minimap {3:0.#####}",
                    gameEvent, StateMachine.playerState, host.Camera.m_distance, host.Minimap.m_smallZoom));
            }
            return 0;
        }
    }
}
