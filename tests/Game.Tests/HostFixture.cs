using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Starts the game's host in-process, the way the program starts, on saved data of its own: a fresh temp folder
    /// (UNITY_PERSISTENT_DATA_PATH) unless a test gives the folder of an earlier start. Tests that use it run in the
    /// collection "Engine", since the engine is static.
    /// </summary>
    public static class HostFixture
    {
        public static string NewDataFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static GameHost Start(string dataFolder = null)
        {
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataFolder ?? NewDataFolder());
            return GameHost.Start();
        }

        /// <summary>
        /// Starts the game and runs it until the Menu scene is loaded.
        /// </summary>
        public static GameHost StartAtMenu(string dataFolder = null)
        {
            GameHost host = Start(dataFolder);
            RunUntil(host, () => host.SceneName == "Menu", 600);
            return host;
        }

        /// <summary>
        /// Runs frame by frame until done holds (at most the given frames); fails the test if it never does.
        /// </summary>
        public static void RunUntil(GameHost host, Func<bool> done, int frames)
        {
            for (int i = 0; i < frames && !done(); i++)
            {
                host.Run(1);
            }
            Assert.True(done(), "not reached within " + frames + " frames");
        }

        /// <summary>
        /// The live button a player presses to call that handler of target: the tk2d item the placeholder data wires to
        /// send it to target's object, as the prefab does. Fails the test if no such button is on the screen.
        /// </summary>
        public static GameObject Button(Component target, string handler)
        {
            tk2dUIItem item = UnityEngine.Object.FindObjectsOfType<tk2dUIItem>()
                .LastOrDefault(i => i.sendMessageTarget == target.gameObject && i.SendMessageOnClickMethodName == handler);
            Assert.True(item != null, "no button on the screen sends " + handler + " to " + target.name);
            return item.gameObject;
        }
    }
}
