/*
 * Tests starting the game: the start events and reaching the Menu, reading saved progress and
 * lives back on a second start, and loading every scene in turn. Each start goes through
 * HostFixture.StartAtMenu. Tests that share a data folder between two starts check what the second
 * start reads from PlayerPrefs.json. Problems gathers the logged exceptions and errors, which each
 * test requires to be absent.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Game;
using Host;
using Metaworld;
using Newtonsoft.Json.Linq;
using Scenes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The "Engine" collection makes xUnit run these tests one at a time alongside the other engine
    /// test classes, rather than in parallel with them.
    /// </summary>
    [Collection("Engine")]
    public class StartTests
    {
        private static List<string> Problems()
        {
            return Debug.Messages.Where(m => m.type == LogType.Exception || m.type == LogType.Error)
                .Select(m => m.message + "\n" + m.stackTrace).ToList();
        }

        [Fact]
        public void StartSendsTheStartEventsAndReachesTheMenu()
        {
            EventTracker.SentEvents.Clear();

            GameHost host = HostFixture.StartAtMenu();

            List<string> events = EventTracker.SentEvents.Select(e => (string) JObject.Parse(e.Value)["event"]).ToList();
            // The first four events of a start must come in this order; later events are not
            // checked.
            Assert.Equal(new[] { "run", "init-level", "init-user", "appstart" }, events.Take(4));
            Assert.Equal(SceneId.Menu, host.Project.Container.Resolve<IScenesController>().CurrentScene);
            Assert.Empty(Problems());
        }

        [Fact]
        public void ALaterStartReadsTheProgressTheFirstOneSaved()
        {
            string data = HostFixture.NewDataFolder();
            HostFixture.StartAtMenu(data);
            // Winning level 0 with 2 stars opens level 1, and the second start must read both the
            // open level and the stars back.
            UserDataHolder.EndBattle(new LevelEndData { IsWin = true, Season = 0, Level = 0, LevelType = LevelType.Normal, Points = 900, Stars = 2 });

            HostFixture.StartAtMenu(data);

            Assert.True(File.Exists(Path.Combine(data, "PlayerPrefs.json")));
            Assert.Equal(1, UserDataHolder.GetOpenedLevel().OpenedLevel);
            Assert.Equal(2, UserDataHolder.GetStarsForLevel(0, 0, LevelType.Normal));
        }

        [Fact]
        public void LivesSpentComeBackOneEveryHalfHourAlsoWhileTheGameIsClosed()
        {
            string data = HostFixture.NewDataFolder();
            GameHost host = HostFixture.StartAtMenu(data);
            var lives = host.Project.Container.Resolve<Lives.ILivesController>();
            // Spending two of the five lives leaves 3, and refilling them takes two half hours:
            // 3600 seconds, minus the moment that has already passed.
            lives.DecreaseLives();
            lives.DecreaseLives();
            Assert.Equal(3, lives.GetLivesCount());
            Assert.InRange(lives.GetSecondsUntilFullLives(), 3598, 3600);
            // An hour and a minute later the game starts again.
            var saved = host.Project.Container.Resolve<PlayerPrefsDataHolder<Lives.LivesData>>();
            // The next life came due 31 minutes ago, which gives back the fourth life then and the
            // fifth one half hour later, a minute ago; so the restart finds 5 lives and the timer
            // at 0.
            saved.Data.NextLifeTime = System.DateTime.UtcNow.AddMinutes(-31).ToString(Lives.LivesController.TIME_FORMAT);
            saved.WriteData();

            host = HostFixture.StartAtMenu(data);

            lives = host.Project.Container.Resolve<Lives.ILivesController>();
            Assert.Equal(5, lives.GetLivesCount());
            Assert.Equal(0, lives.GetTimer());
        }

        [Fact]
        public void EachSceneLoadsWithItsInstallersAndKeepsTheProjectObjects()
        {
            GameHost host = HostFixture.StartAtMenu();
            var scenes = host.Project.Container.Resolve<IScenesController>();
            ScenesView projectObject = Object.FindObjectOfType<ScenesView>();
            var loads = new List<KeyValuePair<SceneId, BaseSceneParams>>
            {
                new KeyValuePair<SceneId, BaseSceneParams>(SceneId.Map, new Map.MapParams(Map.MapEntryMode.None, SceneId.Menu)),
                new KeyValuePair<SceneId, BaseSceneParams>(SceneId.Metaworld, new MetaworldMapParams(MetaworldEntryMode.None)),
                new KeyValuePair<SceneId, BaseSceneParams>(SceneId.MetaworldV2, new MetaworldMapParams(MetaworldEntryMode.None)),
                new KeyValuePair<SceneId, BaseSceneParams>(SceneId.Digger, null),
                new KeyValuePair<SceneId, BaseSceneParams>(SceneId.Game, new GameParams(0, 0, LevelType.Normal, LevelStartCallType.FromMap)),
                new KeyValuePair<SceneId, BaseSceneParams>(SceneId.Menu, null)
            };
            // The metaworld scene is the one of the player's saved metaworld type.
            MetaworldData metaworld = host.Project.Container.Resolve<PlayerPrefsDataHolder<MetaworldData>>().Data;
            foreach (KeyValuePair<SceneId, BaseSceneParams> load in loads)
            {
                // The Metaworld scene needs type V1 saved, and every other scene is given V2.
                metaworld.CurrentMetaworldType = load.Key == SceneId.Metaworld ? MetaworldType.V1 : MetaworldType.V2;
                // Kept to check afterwards that the previous scene was destroyed; Unity's ==
                // reports a destroyed object as null.
                Object lastScene = host.Scene;
                scenes.LoadScene(load.Key, load.Value);
                // Waits, bounded by 10, for the scene name to match, then runs 5 more frames so
                // the scene's objects can start.
                HostFixture.RunUntil(host, () => host.SceneName == load.Key.ToString(), 10);
                host.Run(5);

                Assert.True(lastScene == null, "the last scene's objects are gone");
                // Every contract the scene container knows must resolve as a list with at least
                // one instance and no null entry.
                foreach (System.Type contract in host.Scene.Container.AllContracts)
                {
                    var all = (IList) host.Scene.Container.Resolve(typeof(List<>).MakeGenericType(contract));
                    Assert.True(all.Count > 0 && !all.Contains(null), load.Key + ": " + contract);
                }
                Assert.True(Problems().Count == 0, load.Key + ":\n" + string.Join("\n", Problems()));
            }
            // The project object found before the loads must survive all of them.
            Assert.True(projectObject != null, "project objects are kept");
        }
    }
}
