/*
 * Opens the Map scene from the Menu with levels unlocked, closes any windows it shows, then moves
 * the map with PlayerInput drags and reads the local y of the map's _mapTransform. The first test
 * checks the direction of the drag and the glide after release, then presses a level after a
 * larger and a smaller movement, counting LevelClicked events with a handler type that is
 * subscribed only for those presses. The second test compares the map's motion while the button is
 * still held with two thirds of the drag's distance in world units, converted through the mover's
 * own camera.
 */
using Host;
using Map;
using Map.MapMoving;
using Scenes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The map follows the player's drag (PlayerInput.Drag), and a drag over a level does not start it.
    /// </summary>
    [Collection("Engine")]
    public class MapSceneDragTests
    {
        public class LevelClicks : IEventHandler<Map.Levels.Events.LevelClicked>
        {
            /// <summary>
            /// Static, so the test can read what the subscribed handler saw; it outlives a test, so
            /// it is cleared before each use.
            /// </summary>
            public static readonly System.Collections.Generic.List<int> Seen = new System.Collections.Generic.List<int>();

            public void Handle(Map.Levels.Events.LevelClicked eventMessage)
            {
                Seen.Add(eventMessage.Level);
            }
        }

        [Fact]
        public void TheMapFollowsADragAndAPressThatMovedDoesNotStartTheLevel()
        {
            GameHost host = HostFixture.StartAtMenu();
            UserDataHolder.CheatOpenLevel(1, 10, false);
            host.Project.Container.Resolve<IScenesController>().LoadScene(SceneId.Map, new MapParams(MapEntryMode.None, SceneId.Menu));
            // The scene must switch within 10 frames; the load then has 300 frames to finish
            // before the windows shown on entry are closed, so they don't take the drags.
            HostFixture.RunUntil(host, () => host.SceneName == "Map", 10);
            HostFixture.RunUntil(host, () => !host.Project.Container.Resolve<IScenesController>().IsLoading, 300);
            host.Project.Container.Resolve<Windows.IWindowsController>().CloseWindowsInstantly();
            Transform map = ((MapMover) host.Scene.Container.Resolve<IMapMover>()).transform.Find("_mapTransform");
            float start = map.localPosition.y;

            // Dragging down shows the levels above: the map moves down, and keeps gliding a little after the release.
            PlayerInput.Drag(new Vector3(320, 700, 0), new Vector3(320, 200, 0), 10);
            // 12 frames cover the 10 steps of the drag plus its release.
            host.Run(12);
            float released = map.localPosition.y;
            Assert.True(released < start, released + " < " + start);
            host.Run(30);
            // Later frames may move the map further down but never back up past the release
            // position.
            Assert.True(map.localPosition.y <= released);

            // A press on a level that moved more than a tap is a drag: the level is not clicked; a tap is.
            var level = host.Scene.Container.Resolve<Map.Levels.LevelsView>().Levels[5].LevelController;
            EventSubscriptions.Add<LevelClicks>();
            LevelClicks.Seen.Clear();
            // The 60-pixel move counts as a drag and the 30-pixel one as a tap, so only one click,
            // level 5, is expected.
            foreach (float move in new[] { 60f, 30f })
            {
                PlayerInput.Drag(new Vector3(320, 480, 0), new Vector3(320, 480 + move, 0), 3);
                host.Run(1);
                // SendMessage calls the level's mouse handlers directly, in the order a real press
                // and release would.
                level.gameObject.SendMessage("OnMouseDown");
                host.Run(4);
                level.gameObject.SendMessage("OnMouseUpAsButton");
            }
            // Unsubscribed so the handler doesn't count level clicks in other tests.
            EventSubscriptions.Remove<LevelClicks>();
            Assert.Equal(new[] { 5 }, LevelClicks.Seen);
        }

        [Fact]
        public void WhileTheButtonIsHeldTheMapMovesTwoThirdsOfTheDragOnce()
        {
            GameHost host = HostFixture.StartAtMenu();
            UserDataHolder.CheatOpenLevel(1, 10, false);
            host.Project.Container.Resolve<IScenesController>().LoadScene(SceneId.Map, new MapParams(MapEntryMode.None, SceneId.Menu));
            HostFixture.RunUntil(host, () => host.SceneName == "Map", 10);
            HostFixture.RunUntil(host, () => !host.Project.Container.Resolve<IScenesController>().IsLoading, 300);
            host.Project.Container.Resolve<Windows.IWindowsController>().CloseWindowsInstantly();
            var mover = (MapMover) host.Scene.Container.Resolve<IMapMover>();
            Transform map = mover.transform.Find("_mapTransform");
            // The private camera is read so that the expected move uses the same screen-to-world
            // conversion as the mover.
            var camera = (Camera) typeof(MapMover).GetField("_camera", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(mover);
            Vector3 from = new Vector3(320, 600, 0), to = new Vector3(320, 500, 0);
            float start = map.localPosition.y;

            // The map follows the finger at two thirds of its path (Move divides by 1.5), once a frame.
            PlayerInput.Drag(from, to, 10);
            // The run stops while one drag step is still queued, so the button is still held when
            // the map is measured.
            while (PlayerInput.Pending > 1)
                host.Run(1);
            // The 100-pixel screen drag is converted to world units and divided by 1.5, then
            // compared to 2 decimal places.
            float expected = (camera.ScreenToWorldPoint(to).y - camera.ScreenToWorldPoint(from).y) / 1.5f;
            Assert.Equal(expected, map.localPosition.y - start, 2);
        }
    }
}
