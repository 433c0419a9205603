/*
 * Drives the Map scene in the in-process host and presses its scene objects the way a player
 * would, by clicking the tk2d item that HostFixture.Button finds for a handler. Each test goes
 * from the Menu to the Map with saved progress set by CheatOpenLevel. It waits until loading has
 * finished and closes the opening popups. It then checks the seasons list window against the map
 * model and mover, or the anchor buttons group against the temporal offers controller. Both tests
 * share the static engine, which is why the class is in the "Engine" collection.
 */
using System.Linq;
using Host;
using Map;
using Map.MapMoving;
using Scenes;
using TemporalOffers;
using UnityEngine;
using Windows;
using Windows.SeasonsList;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>
    /// The Map's scene objects that only the scene held (SceneObjects/*.json), reached with a player's clicks.
    /// </summary>
    [Collection("Engine")]
    public class MapSceneObjectsTests
    {
        /// <summary>
        /// Resolves from the loaded scene's own container, so the result belongs to whichever scene
        /// is up at the call; project-wide services come from host.Project instead.
        /// </summary>
        private static T Scene<T>(GameHost host)
        {
            return host.Scene.Container.Resolve<T>();
        }

        // Seasons before the given one won, that one played up to level 3; runs until the Map has shown and closes its popups.
        private static GameHost StartAtMap(int season)
        {
            GameHost host = HostFixture.StartAtMenu();
            // Progress is written after the Menu is up and before the Map loads, so the Map builds
            // from it; StartAtMap(2) passes 3 here.
            UserDataHolder.CheatOpenLevel(season + 1, 3, false);
            var scenes = host.Project.Container.Resolve<IScenesController>();
            scenes.LoadScene(SceneId.Map, new MapParams(MapEntryMode.None, SceneId.Menu));
            // The scene name changes before loading ends, so IsLoading is also waited on;
            // otherwise the popups closed on the next line may not be open yet.
            HostFixture.RunUntil(host, () => host.SceneName == "Map" && !scenes.IsLoading, 300);
            host.Project.Container.Resolve<IWindowsController>().CloseWindowsInstantly();
            return host;
        }

        private static void ClickSlot(GameHost host, int season)
        {
            // Single fails the test unless exactly one slot for that season exists, so the list
            // window must be open; the five frames let the click's handler run.
            PlayerInput.Click(Object.FindObjectsOfType<SeasonSlot>().Single(s => s.Season == season).gameObject);
            host.Run(5);
        }

        [Fact]
        public void ASeasonsListSlotChangesTheMapToItsOpenSeasonButNotToALockedOrTheShownOne()
        {
            GameHost host = StartAtMap(2);
            var windows = host.Project.Container.Resolve<IWindowsController>();
            var model = Scene<IMapModel>(host);
            Assert.Equal(2, model.CurrentSeason);

            // The list button's item sends OnClick to the SeasonsListButton; the 30 frames after
            // the window opens let it finish showing before its slots are clicked.
            PlayerInput.Click(HostFixture.Button(Object.FindObjectOfType<SeasonsListButton>(), "OnClick"));
            HostFixture.RunUntil(host, () => windows.IsWindowOpened(WindowType.SeasonsList), 60);
            host.Run(30);
            // Season 3 is locked (its slot takes no click), season 2 is the one shown: the list stays open.
            ClickSlot(host, 3);
            ClickSlot(host, 2);
            Assert.True(windows.IsWindowOpened(WindowType.SeasonsList));
            Assert.Equal(2, model.CurrentSeason);

            ClickSlot(host, 1);
            // A click on an open season that is not the shown one starts a season change; the
            // checks wait for IsSeasonChanging to drop, within 200 frames.
            HostFixture.RunUntil(host, () => !Scene<IMapMover>(host).IsSeasonChanging, 200);
            Assert.Equal(1, model.CurrentSeason);
            Assert.False(windows.IsWindowOpened(WindowType.SeasonsList));
        }

        [Fact]
        public void AnAnchorButtonShowsStackedOverTheShownOnesOnlyWhileItsOfferRuns()
        {
            // With season 0 played only to level 3, no offer has been started yet, so only the
            // scratch lottery button is active.
            GameHost host = StartAtMap(0);
            Transform group = Object.FindObjectOfType<AnchorButtonsGroup>().transform;
            GameObject newSeason = group.Find("NewSeasonOfferButton").gameObject;
            Assert.Equal(new[] { "ScratchLotteryButton" }, group.Cast<Transform>().Where(b => b.gameObject.activeSelf).Select(b => b.name));
            Assert.Equal(0f, group.Find("ScratchLotteryButton").localPosition.y);

            var offers = host.Project.Container.Resolve<ITemporalOffersController>();
            // No frames run between these calls and the checks, so the test expects the offer's
            // button to turn active and stack at y 100, above the one button at y 0, within these
            // two calls.
            offers.StartOffer(TemporalOfferType.NewSeasonOffer);
            offers.UpdatePrefsData();
            Assert.True(newSeason.activeSelf);
            Assert.Equal(100f, newSeason.transform.localPosition.y);
            PlayerInput.Click(HostFixture.Button(newSeason.GetComponent<NewSeasonOfferButton>(), "OnClick"));
            host.Run(5);
            Assert.True(host.Project.Container.Resolve<IWindowsController>().IsWindowOpened(WindowType.NewSeasonOffer));
        }
    }
}
