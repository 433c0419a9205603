// The start. In Unity, scene files and prefabs say which installers run and which objects exist; none are in the
// tree, so this host does the engine's part and no more: it keeps the scene table (SceneTable.cs), builds the
// project container from the project-wide installers, loads SceneId.Preloader and runs the player loop.
//
//   dotnet run --project host -- [--frames N] [--click NAME]...
//
// --frames N   frames to run (default 600), fewer when the game calls Application.Quit.
// --click NAME a player's click on the object named NAME (or "Parent/Child"), in the order given: each waits until
//              such an object is active with nothing in front of it, then clicks it.
// --wait N     the clicks after it wait N frames more (a scene or window takes time to show and take input).
// Debug.Log output and scene changes go to stdout; the run ends with the line "[Host] can click: ..." naming the
// objects a player can click at that moment, as --click takes them.
using System;
using System.Collections.Generic;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int frames = 600;
            var clicks = new List<string>();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--frames" && i + 1 < args.Length)
                {
                    frames = int.Parse(args[++i]);
                }
                else if (args[i] == "--click" && i + 1 < args.Length)
                {
                    clicks.Add(args[++i]);
                }
                else if (args[i] == "--wait" && i + 1 < args.Length)
                {
                    clicks.Add(GameHost.WAIT + int.Parse(args[++i]));
                }
                else
                {
                    Console.Error.WriteLine("usage: Host [--frames N] [--click NAME] [--wait N]...");
                    return 2;
                }
            }

            var game = GameHost.Start();
            game.Run(frames, clicks);
            Console.WriteLine("[Host] can click: " + string.Join(", ", game.Clickable()));
            return 0;
        }
    }
}
