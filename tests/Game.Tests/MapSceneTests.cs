/*
 * Plays the Menu, Map and MetaworldV2 scenes through the in-process host and checks what a player
 * sees and reaches, pressing buttons through the tk2d item that HostFixture.Button finds. Progress
 * is seeded with UserDataHolder after the Menu is up and before a scene is loaded, so the loaded
 * scene builds from it. Load waits for the scene name and then SETTLE frames, which is before the
 * scene has shown; Shown goes on until loading ends and closes the popups. Scene resolves from the
 * current scene's container, Project from the container that lives across loads. Level, Tap and
 * Look reach a level by index, press it and read its state from its sprite name, and Problems
 * gathers logged errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Currency;
using Host;
using Lives;
using Map;
using Map.Levels;
using Map.MapMoving;
using Scenes;
using Servers;
using UnityEngine;
using Windows;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>
    /// The Menu, Map and Metaworld scenes, each job run from the start through the scene's own controllers.
    /// A button is pressed the way its scene's tk2d item does it: the item sends its message to the view that holds the
    /// button (SceneObjects/*.json say which).
    /// </summary>
    [Collection("Engine")]
    public class MapSceneTests
    {
        // The scene is up and its one-off start work done; SceneInitialized and the popups come after 3 seconds.
        private const int SETTLE = 5;

        /// <summary>
        /// seed runs once the Menu is up and before the Map loads; with no mapParams the Map is
        /// entered with MapEntryMode.None, coming from the Menu.
        /// </summary>
        private static GameHost StartAtMap(Action seed = null, MapParams mapParams = null)
        {
            GameHost host = HostFixture.StartAtMenu();
            if (seed != null)
            {
                seed();
            }
            Load(host, SceneId.Map, mapParams ?? new MapParams(MapEntryMode.None, SceneId.Menu));
            return host;
        }

        private static void Load(GameHost host, SceneId scene, BaseSceneParams sceneParams)
        {
            host.Project.Container.Resolve<IScenesController>().LoadScene(scene, sceneParams);
            // Allows only 10 frames for the name to change; it then runs SETTLE frames and returns
            // while loading may still be going on, so callers that need the shown scene call Shown
            // or wait on IsLoading.
            HostFixture.RunUntil(host, () => host.SceneName == scene.ToString(), 10);
            host.Run(SETTLE);
        }

        // Runs until the scene has shown (SceneInitialized, at the latest 3 seconds in), then closes the popups it opened.
        private static void Shown(GameHost host)
        {
            // Allows at most 300 frames for loading to end before the test fails.
            HostFixture.RunUntil(host, () => !Project<IScenesController>(host).IsLoading, 300);
            host.Run(SETTLE);
            // Closing all popups at once lets later clicks reach the map; a level tap under an
            // open window is ignored, as the last tests show.
            Project<IWindowsController>(host).CloseWindowsInstantly();
        }

        private static T Scene<T>(GameHost host)
        {
            // The scene container changes with every load, so this is resolved again after each
            // Load rather than kept.
            return host.Scene.Container.Resolve<T>();
        }

        private static T Project<T>(GameHost host)
        {
            return host.Project.Container.Resolve<T>();
        }

        private static BaseLevelController Level(GameHost host, int index)
        {
            // The index is a position in LevelsView.Levels and matches the level number in
            // GameParams: tapping index 1 starts level 1, while the label of index 3 shows "4".
            return Scene<LevelsView>(host).Levels[index].LevelController;
        }

        // The player's tap on the level (its tk2d item sends MouseDown, then MouseClick).
        private static void Tap(BaseLevelController level)
        {
            // Fails the test if no tk2d item sends MouseClick to the level's object.
            PlayerInput.Click(HostFixture.Button(level, "MouseClick"));
        }

        private static string Look(BaseLevelController level)
        {
            // The level's state is read from its sprite name, such as level_current or
            // level_unavailable.
            return level.Sprite.CurrentSprite.name;
        }

        private static float MapY(GameHost host)
        {
            // The cast gives access to the mover's transform; the local y of its _mapTransform
            // child is the scroll position that tests compare with a level's MapOffset.
            var mover = (MapMover) Scene<IMapMover>(host);
            return mover.transform.Find("_mapTransform").localPosition.y;
        }

        // Runs frames in real time until the servers' answers have come in.
        private static void RunUntilAnswered(GameHost host, Func<bool> done)
        {
            // At most 3000 frames, each followed by a sleep of at least a millisecond, so real
            // time passes for answers that the frame count alone would not wait for.
            for (int i = 0; i < 3000 && !done(); i++)
            {
                host.Run(1);
                System.Threading.Thread.Sleep(1);
            }
            Assert.True(done(), "no answer");
        }

        private static List<string> Problems()
        {
            // Only Exception and Error entries count, each joined with its stack trace so a
            // failing Assert.Empty shows where it came from.
            return Debug.Messages.Where(m => m.type == LogType.Exception || m.type == LogType.Error)
                .Select(m => m.message + "\n" + m.stackTrace).ToList();
        }

        [Fact]
        public void ThePlayButtonTakesAPlayerPastTheFirstLevelToTheMap()
        {
            GameHost host = HostFixture.StartAtMenu();
            // With progress seeded the player is not new, so Play leads to the Map; without it, as
            // the later test shows, Play starts level 0.
            UserDataHolder.CheatOpenLevel(1, 3, false);
            var windows = Project<IWindowsController>(host);

            PlayerInput.Click(HostFixture.Button(Object.FindObjectOfType<Menu.MenuView>(), "PlayButtonClick"));
            host.Run(10);
            // Not signed in to a social network: the sign-in window asks first, and closing it goes on to the Map.
            Assert.True(windows.IsWindowOpened(WindowType.Auth));
            windows.CloseWindow(WindowType.Auth);
            HostFixture.RunUntil(host, () => host.SceneName == "Map", 60);
            // SceneParamsHolder keeps the params each scene was loaded with, so PreviousScene
            // shows the Map was entered from the Menu.
            Assert.Equal(SceneId.Menu, Project<SceneParamsHolder>(host).GetParams<MapParams>(SceneId.Map).PreviousScene);
        }

        [Fact]
        public void APlayerClicksFromTheMenuThroughTheMapAndALevelsStartWindowIntoTheGame()
        {
            GameHost host = HostFixture.StartAtMenu();
            UserDataHolder.CheatOpenLevel(1, 3, false);

            // The sign-in window asks first; a passed level opens its start window, whose start button plays it.
            host.Run(600, new[] { "PlayButton", "CloseButton", "Level1", "StartButton" });
            Assert.Equal("Game", host.SceneName);
            var level = Project<SceneParamsHolder>(host).GetParams<GameParams>(SceneId.Game);
            // Level 1 of season 0, a passed level, is the one started by the "Level1" press.
            Assert.Equal(new object[] { 0, 1, LevelType.Normal }, new object[] { level.Season, level.Level, level.LevelType });
        }

        [Fact]
        public void ANewPlayerWhoLeftTheFirstLevelTakesTheDailyBonusOnTheMapAndTapsTheLevelIntoTheGame()
        {
            GameHost host = HostFixture.StartAtMenu();

            // The Map opens the daily bonus window soon after it loads; no level takes a tap until its button is pressed.
            host.Run(1500, new[] { "PlayButton", "CloseButton", GameHost.WAIT + 400, "SceneControlsPanelController/ExitButton",
                "LevelExitWindow(Clone)/ExitButton", "CloseButton", GameHost.WAIT + 60, "DailyBonusWindow(Clone)/GetButton", "Level0" });
            // With no progress, Play goes straight into level 0; the script leaves it through the
            // exit window, takes the daily bonus on the Map, and taps level 0 again.
            Assert.Equal("Game", host.SceneName);
            Assert.Equal(0, Project<SceneParamsHolder>(host).GetParams<GameParams>(SceneId.Game).Level);
        }

        [Fact]
        public void TheMapShowsTheOpenedSeasonWithPassedCurrentAndLockedLevelsCentredOnTheCurrentOne()
        {
            // Season 0 played up to level 3, levels 0-2 won with 3 stars.
            GameHost host = StartAtMap(() => UserDataHolder.CheatOpenLevel(1, 3, false));

            // CheatOpenLevel(1, 3, false) leaves season 0 shown: levels 0-2 won show available, 3
            // is current, 4 is locked.
            Assert.Equal(0, Scene<IMapModel>(host).CurrentSeason);
            Assert.Equal(new[] { "level_available", "level_available", "level_available", "level_current", "level_unavailable" },
                Enumerable.Range(0, 5).Select(i => Look(Level(host, i))));
            // Index 20 is the season's paywall, still locked here.
            Assert.Equal("paywall_unavailable", Look(Level(host, 20)));
            var passed = (LevelController) Level(host, 2);
            Assert.True(passed.StarsParent.activeSelf);
            Assert.All(passed.Stars, star => Assert.True(star.activeSelf));
            // The current, unplayed level hides its stars and shows its number as index + 1, "4"
            // for index 3.
            Assert.False(((LevelController) Level(host, 3)).StarsParent.activeSelf);
            Assert.Equal("4", ((LevelController) Level(host, 3)).LevelNumber.Text);
            // Centred on the current level, the arrow on it, the season's background loaded.
            Assert.Equal(Scene<LevelsView>(host).Levels[3].MapOffset, MapY(host));
            // The arrow is placed on the current level, index 3.
            Assert.Equal(Level(host, 3).transform.localPosition, Scene<MapView>(host).Arrow.Transform.localPosition);
            // Season 0 loads MapBackground1; after the move to season 1 below it is
            // MapBackground2.
            Assert.Equal("MapBackground1", Scene<MapView>(host).Background.Collection.name);
            // Assert.Empty lists any logged error or exception in its failure message.
            Assert.Empty(Problems());
        }

        [Fact]
        public void CloudsOpenOnTheNextSeasonWithItsBackgroundOnlyOnceThatSeasonIsOpened()
        {
            // Season 0 won with its paywall, season 1 played up to level 3; back from level 19 of season 0.
            GameHost host = StartAtMap(() => UserDataHolder.CheatOpenLevel(2, 3, false),
                new MapParams(MapEntryMode.None, SceneId.Game, new MapParams.LastPlayedLevelData(19, 0, LevelType.Normal)));
            // Entering from the Game with the last played level 19 of season 0 shows season 0,
            // though the player has reached season 1.
            var mover = Scene<IMapMover>(host);
            var model = Scene<IMapModel>(host);
            var background = Scene<MapView>(host).Background;
            Assert.Equal(0, model.CurrentSeason);
            Assert.Equal("level_available", Look(Level(host, 19)));

            // The paid season's paywall takes the player through the clouds to the next season.
            Tap(Level(host, 20));
            host.Run(2);
            // Two frames after the tap the change is running; after 90 more it has ended on season
            // 1.
            Assert.True(mover.IsSeasonChanging);
            host.Run(90);
            Assert.False(mover.IsSeasonChanging);
            Assert.Equal(1, model.CurrentSeason);
            Assert.Equal("MapBackground2", background.Collection.name);
            // Season 1 was seeded to level 3, so 2 is won, 3 current and 4 locked.
            Assert.Equal(new[] { "level_available", "level_current", "level_unavailable" }, new[] { 2, 3, 4 }.Select(i => Look(Level(host, i))));

            // Season 2 is not opened yet: the clouds stay closed and ask to complete this season first.
            var screen = Scene<Map.Clouds.CloudsScreen>(host);
            GameObject completeSeason = screen.transform.Find("_needToCompleteSeasonGroup").gameObject;
            // The clouds arrow is pressed by publishing its event directly rather than through a
            // tk2d item.
            EventPublisher.Publish(new Map.Clouds.Events.CloudsArrowClicked());
            host.Run(60);
            // The change stays running while the clouds show the complete-season group, and the
            // season stays 1.
            Assert.True(mover.IsSeasonChanging);
            Assert.True(completeSeason.activeSelf);
            Assert.Equal(1, model.CurrentSeason);
            // This button hides the group and ends the change without moving to another season.
            PlayerInput.Click(HostFixture.Button(screen, "CompleteSeasonButtonClick"));
            host.Run(50);
            Assert.False(mover.IsSeasonChanging);
            Assert.False(completeSeason.activeSelf);
            Assert.Equal(1, model.CurrentSeason);
            Assert.Empty(Problems());
        }

        [Fact]
        public void APassedLevelStartsFromItsStartWindowAndALockedLevelDoesNotStart()
        {
            GameHost host = StartAtMap(() => UserDataHolder.CheatOpenLevel(1, 3, false));
            var windows = Project<IWindowsController>(host);

            // Level 5 is locked: its tap does nothing.
            Tap(Level(host, 5));
            host.Run(10);
            Assert.False(windows.IsAnyWindowOpened());

            Tap(Level(host, 1));
            host.Run(10);
            // The message carries the logged errors, so a failure shows why the window did not
            // open.
            Assert.True(windows.IsWindowOpened(WindowType.LevelStart), string.Join("\n", Problems()));
            PlayerInput.Click(HostFixture.Button(Object.FindObjectOfType<Windows.LevelStart.LevelStartWindow>(), "StartButtonClick"));
            HostFixture.RunUntil(host, () => host.SceneName == "Game", 30);
            var level = Project<SceneParamsHolder>(host).GetParams<GameParams>(SceneId.Game);
            // The tap on index 1 starts level 1 of season 0 as a normal level.
            Assert.Equal(new object[] { 0, 1, LevelType.Normal }, new object[] { level.Season, level.Level, level.LevelType });
            // The start counts one more try of the level (the dev cheat left one).
            Assert.Equal(2, UserDataHolder.GetLevelTryCount(0, 1, LevelType.Normal));
        }

        [Fact]
        public void BackFromAWonLevelTheMapShowsTheNewProgressMovesTheArrowOnAndShowsThePopupsDue()
        {
            GameHost host = HostFixture.StartAtMenu();
            UserDataHolder.CheatOpenLevel(1, 3, false);
            // Level 3 won with 2 stars (as the Game scene records it), then the win window goes back to the Map.
            UserDataHolder.EndBattle(new LevelEndData { IsWin = true, Season = 0, Level = 3, LevelType = LevelType.Normal, Stars = 2, Points = 700 });
            // MoveToNextLevelButDontStart with level 3 of season 0 as last played: the map opens
            // on the won level and then moves on without starting the next one.
            Load(host, SceneId.Map, new MapParams(MapEntryMode.MoveToNextLevelButDontStart, SceneId.Game, new MapParams.LastPlayedLevelData(3, 0, LevelType.Normal)));

            var won = (LevelController) Level(host, 3);
            // After EndBattle level 3 shows available and level 4 current; Stars = 2 lights the
            // first two of three stars.
            Assert.Equal(new[] { "level_available", "level_current" }, new[] { Look(won), Look(Level(host, 4)) });
            Assert.Equal(new[] { true, true, false }, won.Stars.Select(star => star.activeSelf));
            Transform arrow = Scene<MapView>(host).Arrow.Transform;
            Assert.Equal(won.transform.localPosition, arrow.localPosition);
            // The map is centred on the won level, not on the next one, at this point.
            Assert.Equal(Scene<LevelsView>(host).Levels[3].MapOffset, MapY(host));

            // Once the scene has shown, the arrow goes on to the next level and the popups due after a level open.
            HostFixture.RunUntil(host, () => !Project<IScenesController>(host).IsLoading, 300);
            // 200 frames after loading ends give the arrow time to move to level 4 and the daily
            // bonus window time to open.
            host.Run(200);
            Assert.Equal(Level(host, 4).transform.localPosition, arrow.localPosition);
            Assert.Equal("Map", host.SceneName);
            Assert.True(Project<IWindowsController>(host).IsWindowOpened(WindowType.DailyBonus));
        }

        [Fact]
        public void TheTopPanelsShowCoinsAndLivesAndOpenTheirShops()
        {
            GameHost host = StartAtMap(() => UserDataHolder.CheatOpenLevel(1, 3, false));
            var coins = Project<ICoinsController>(host);
            var lives = Project<ILivesController>(host);
            var windows = Project<IWindowsController>(host);
            var coinsPanel = Scene<TopPanels.Coins.CoinsPanelController>(host);
            var livesPanel = Scene<TopPanels.Lives.LivesPanelController>(host);
            // Looks up a named child of the lives panel by its TextMeshController.
            Func<string, TextMeshController> label = name => livesPanel.transform.Find(name).GetComponent<TextMeshController>();

            Assert.Equal(coins.GetCoinsCount().ToString(), coinsPanel.transform.Find("_coins").GetComponent<TextMeshController>().Text);
            coins.IncreaseCoinsCount(25);
            // No frames run after IncreaseCoinsCount, so the label is expected to update within
            // that call.
            Assert.Equal(coins.GetCoinsCount().ToString(), coinsPanel.transform.Find("_coins").GetComponent<TextMeshController>().Text);
            Assert.True(label("Full").gameObject.activeSelf);
            Assert.False(label("Timer").gameObject.activeSelf);

            lives.DecreaseLives();
            // One DecreaseLives from full shows "4", so full was 5 here, and the timer takes the
            // place of "Full".
            Assert.Equal("4", label("Lives").Text);
            Assert.True(label("Timer").gameObject.activeSelf);
            Assert.False(label("Full").gameObject.activeSelf);

            PlayerInput.Click(HostFixture.Button(coinsPanel, "BankButtonClick"));
            host.Run(10);
            Assert.True(windows.IsWindowOpened(WindowType.Bank));
            // The bank is closed so the lives panel click starts with no window open.
            windows.CloseWindowsInstantly();
            PlayerInput.Click(HostFixture.Button(livesPanel, "MouseClick"));
            host.Run(10);
            Assert.True(windows.IsWindowOpened(WindowType.Lives));
        }

        [Fact]
        public void TheBottomPanelButtonsAskForASignInBeforeInvitingFriendsOrOpeningTheMail()
        {
            GameHost host = StartAtMap(() => UserDataHolder.CheatOpenLevel(1, 3, false));
            // Shown runs first so the map's own popups are closed before the buttons are pressed.
            Shown(host);
            var windows = Project<IWindowsController>(host);

            var buttons = new BottomPanel.BaseButton[] { Object.FindObjectOfType<BottomPanel.InviteButton>(), Object.FindObjectOfType<BottomPanel.MailButton>() };
            foreach (BottomPanel.BaseButton button in buttons)
            {
                // Shown for every network but OK; without a sign-in the sign-in window opens instead.
                Assert.False(button.IsHidden);
                PlayerInput.Click(HostFixture.Button(button, "OnClick"));
                host.Run(10);
                Assert.True(windows.IsWindowOpened(WindowType.Auth), button.name);
                windows.CloseWindowsInstantly();
                host.Run(2);
                // Once the sign-in window is closed, neither the invite nor the mail window has
                // opened behind it.
                Assert.False(windows.IsWindowOpened(WindowType.InviteFriends) || windows.IsWindowOpened(WindowType.Mail));
            }
        }

        [Fact]
        public void AfterASyncTheMapShowsTheProgressAndTheFriendsRequestsTheServerHolds()
        {
            // The server object is disposed at the end of the block; the two users it holds list
            // each other as friends.
            using (var server = new GameServerStandIn().Use())
            {
                server.AddFacebookUser("fb-1", "Ann", "token-1", "fb-2");
                server.AddFacebookUser("fb-2", "Bob", "token-2", "fb-1");
                // The Facebook sign-in goes as the user with token-1 (fb-1); the finally block
                // clears it so later tests in the collection start signed out.
                Facebook.Unity.FB.SetUserForTest("token-1");
                try
                {
                    GameHost host = HostFixture.StartAtMenu();
                    Social.LoginResponse signedIn = null;
                    Project<Social.ISocialController>(host).Login(Social.SocialNetworkType.Facebook, response => signedIn = response);
                    // The login callback sets signedIn, so the loop ends once the server has
                    // answered it.
                    RunUntilAnswered(host, () => signedIn != null);
                    // Meanwhile Ann won levels 0-5 on another device, and Bob asked her for a life.
                    for (int level = 0; level < 6; level++)
                    {
                        // Written on the server after sign-in, so only a later sync can bring
                        // these six levels to the device.
                        server.SetLevel("fb-1", 0, level, 500, 2, 1);
                    }
                    server.GetPlayer("fb-1").LifeRequests.Add("fb-2");

                    Load(host, SceneId.Map, new MapParams(MapEntryMode.None, SceneId.Menu));
                    // Just after Load the Map still shows the local progress, level 0 current;
                    // after the sync level 6 becomes current.
                    Assert.Equal("level_current", Look(Level(host, 0)));
                    RunUntilAnswered(host, () => Look(Level(host, 6)) == "level_current");
                    Assert.Equal("level_available", Look(Level(host, 5)));
                    Transform badge = Object.FindObjectOfType<BottomPanel.MailButton>().transform;
                    // One life request held on the server shows as "1" on the mail button's badge.
                    Assert.Equal("1", badge.Find("_messagesCount").GetComponent<TextMeshController>().Text);
                    Assert.True(badge.Find("_messagesCountGroup").gameObject.activeSelf);
                    // The server records each request path, so this shows the progress came from
                    // player/sync.
                    Assert.Contains("player/sync", server.Requests);
                }
                finally
                {
                    Facebook.Unity.FB.SetUserForTest(null);
                }
            }
        }

        [Fact]
        public void TheMapTutorialLeadsToTheSpecialLocationWithItsLevelsArrowAndTutorialAndItsExitLeadsBack()
        {
            // Level 1 of season 1 passed: the special location's button shows, and its tutorial once the map has shown.
            GameHost host = StartAtMap(() => UserDataHolder.CheatOpenLevel(2, 2, false));
            var windows = Project<IWindowsController>(host);
            var metaworld = Project<global::Metaworld.IMetaworldController>(host);
            HostFixture.RunUntil(host, () => !Project<IScenesController>(host).IsLoading, 300);
            host.Run(SETTLE);
            // CheatOpenLevel(2, 2, false) shows the special location's button, and its tutorial is
            // active once loading has ended.
            Assert.True(Scene<Map.Metaworld.MetaworldTutorialController>(host).IsActive);
            Assert.True(Scene<Map.Metaworld.MetaworldTutorialView>(host).TutorialGroup.activeSelf);

            PlayerInput.Click(HostFixture.Button(Object.FindObjectOfType<Map.Metaworld.MetaworldButton>(), "OnClick"));
            // The button loads MetaworldV2, and by then the map tutorial counts as completed.
            HostFixture.RunUntil(host, () => host.SceneName == "MetaworldV2", 10);
            host.Run(SETTLE);
            Assert.True(metaworld.MapTutorialCompleted);
            Assert.Equal(new[] { "level_current", "level_unavailable" }, new[] { 0, 1 }.Select(i => Look(Level(host, i))));
            // Scene<Arrow> now resolves from the MetaworldV2 container; its arrow is on level 0,
            // the current one.
            Assert.Equal(Level(host, 0).transform.localPosition, Scene<Arrow>(host).Transform.localPosition);

            // Its own tutorial window opens on the first visit.
            host.Run(60);
            Assert.True(windows.IsWindowOpened(WindowType.MetaworldTutorial));
            windows.CloseWindowsInstantly();

            PlayerInput.Click(HostFixture.Button(Object.FindObjectOfType<global::Metaworld.ExitMetaworldButton>(), "OnClick"));
            HostFixture.RunUntil(host, () => host.SceneName == "Map", 10);
            // The Map records MetaworldV2 as the scene it was entered from.
            Assert.Equal(SceneId.MetaworldV2, Project<SceneParamsHolder>(host).GetParams<MapParams>(SceneId.Map).PreviousScene);
        }

        [Fact]
        public void AMetaworldV2LevelIsPlayedInTheGameSceneWithItsOwnScoreBar()
        {
            GameHost host = HostFixture.StartAtMenu();
            UserDataHolder.CheatOpenLevel(2, 2, false);
            // The location is loaded directly with its own params, skipping the Map.
            Load(host, SceneId.MetaworldV2, new global::Metaworld.MetaworldMapParams(global::Metaworld.MetaworldEntryMode.None));
            Shown(host);

            // A level opens its start window, whose start button plays it in the Game scene.
            Tap(Level(host, 0));
            host.Run(10);
            Assert.True(Project<IWindowsController>(host).IsWindowOpened(WindowType.LevelStartMetaworldV2), string.Join("\n", Problems()));
            PlayerInput.Click(HostFixture.Button(Object.FindObjectOfType<Windows.LevelStartMetaworldV2.LevelStartMetaworldV2Window>(), "StartButtonClick"));
            HostFixture.RunUntil(host, () => host.SceneName == "Game", 30);
            host.Run(SETTLE);
            var level = Project<SceneParamsHolder>(host).GetParams<GameParams>(SceneId.Game);
            // A level of the location is started as level 0 of type MetaworldV2.
            Assert.Equal(new object[] { 0, LevelType.MetaworldV2 }, new object[] { level.Level, level.LevelType });
            // For this level type the Game scene resolves its progress bar as a
            // MetaworldV2ProgressBar.
            Assert.IsType<global::Game.Score.MetaworldV2ProgressBar>(Scene<global::Game.Score.IProgressBar>(host));
        }

        [Fact]
        public void TheSpecialLocationShopSellsItsBundlesForCrystals()
        {
            GameHost host = HostFixture.StartAtMenu();
            UserDataHolder.CheatOpenLevel(2, 2, false);
            Load(host, SceneId.MetaworldV2, new global::Metaworld.MetaworldMapParams(global::Metaworld.MetaworldEntryMode.None));
            Shown(host);
            var windows = Project<IWindowsController>(host);
            var crystals = Project<Crystals.ICrystalsController>(host);
            var coins = Project<ICoinsController>(host);

            PlayerInput.Click(HostFixture.Button(Object.FindObjectOfType<global::Metaworld.MetaworldShopButton>(), "OnClick"));
            host.Run(10);
            Assert.True(windows.IsWindowOpened(WindowType.MetaworldShop));

            // A bundle's offer panel asks for it: 12 crystals for 4000 coins and unlimited lives.
            crystals.IncreaseCrystalsCount(15 - crystals.GetCrystalsCount());
            int coinsBefore = coins.GetCoinsCount();
            PlayerInput.Click("Product3");
            host.Run(10);
            Assert.Equal(3, crystals.GetCrystalsCount());
            Assert.Equal(coinsBefore + 4000, coins.GetCoinsCount());
            Assert.True(Project<ILivesController>(host).IsUnlimitedLives());
        }

        // ---- rules the jobs rest on ----

        [Fact]
        public void ALevelTapIsIgnoredUnderAWindowAndWithoutLivesTheCurrentLevelAsksForLives()
        {
            GameHost host = StartAtMap(() => UserDataHolder.CheatOpenLevel(1, 3, false));
            Shown(host);
            var windows = Project<IWindowsController>(host);

            // Settings is opened directly, and the tap on a passed level under it opens no start
            // window.
            windows.OpenWindow(WindowType.Settings);
            host.Run(10);
            Tap(Level(host, 1));
            host.Run(10);
            Assert.False(windows.IsWindowOpened(WindowType.LevelStart));
            windows.CloseWindowsInstantly();

            var lives = Project<ILivesController>(host);
            // Drains lives one by one to zero, whatever the count was.
            while (lives.GetLivesCount() > 0)
            {
                lives.DecreaseLives();
            }
            // Level 3 is the current level; with no lives its tap opens the lives window and the
            // scene stays the Map.
            Tap(Level(host, 3));
            host.Run(10);
            Assert.True(windows.IsWindowOpened(WindowType.Lives));
            Assert.Equal("Map", host.SceneName);
        }

        [Fact]
        public void BackFromAWinThatGoesOnTheArrowReachingTheNextLevelStartsIt()
        {
            GameHost host = HostFixture.StartAtMenu();
            UserDataHolder.CheatOpenLevel(1, 3, false);
            UserDataHolder.EndBattle(new LevelEndData { IsWin = true, Season = 0, Level = 3, LevelType = LevelType.Normal, Stars = 1, Points = 300 });
            // MoveToNextLevelAndStart with level 3 as last played: unlike the earlier case, the
            // arrow reaching the next level starts it.
            Load(host, SceneId.Map, new MapParams(MapEntryMode.MoveToNextLevelAndStart, SceneId.Game, new MapParams.LastPlayedLevelData(3, 0, LevelType.Normal)));

            // The player closes the popups that open as the map shows; the arrow then reaches level 4, which starts.
            Shown(host);
            // Up to 200 frames after the popups are closed for the arrow to reach level 4 and the
            // Game to load.
            HostFixture.RunUntil(host, () => host.SceneName == "Game", 200);
            var level = Project<SceneParamsHolder>(host).GetParams<GameParams>(SceneId.Game);
            Assert.Equal(new object[] { 0, 4, LevelType.Normal }, new object[] { level.Season, level.Level, level.LevelType });
        }

        [Fact]
        public void ANewPlayersPlayButtonStartsTheFirstLevelInsteadOfTheMap()
        {
            // No progress is seeded, so this player is new.
            GameHost host = HostFixture.StartAtMenu();
            var windows = Project<IWindowsController>(host);

            PlayerInput.Click(HostFixture.Button(Object.FindObjectOfType<Menu.MenuView>(), "PlayButtonClick"));
            host.Run(10);
            // The sign-in window opens first; closing it leads into the Game, not the Map.
            windows.CloseWindow(WindowType.Auth);
            HostFixture.RunUntil(host, () => host.SceneName == "Game", 60);
            var level = Project<SceneParamsHolder>(host).GetParams<GameParams>(SceneId.Game);
            Assert.Equal(new object[] { 0, 0, LevelType.Normal }, new object[] { level.Season, level.Level, level.LevelType });
        }

        [Fact]
        public void TheSpecialLocationButtonShowsFromLevel21AndAV1LocationCompletedThisPeriodStaysLocked()
        {
            GameHost host = StartAtMap(() => UserDataHolder.CheatOpenLevel(2, 1, false));
            // With CheatOpenLevel(2, 1, false) the Map has no special location button.
            Assert.False(Object.FindObjectOfType<Map.Metaworld.MetaworldButton>() != null);

            // Level 1 of season 1 passed, the V1 location completed in this period: its button counts down and does nothing.
            var data = Project<PlayerPrefsDataHolder<global::Metaworld.MetaworldData>>(host).Data;
            data.CurrentMetaworldType = global::Metaworld.MetaworldType.V1;
            Project<global::Metaworld.Signals.MetaworldCompletedSignal.Trigger>(host).Fire();
            // Progress moves on and the Map is loaded again, so the button is built with the
            // completed state.
            UserDataHolder.CheatOpenLevel(2, 2, false);
            Load(host, SceneId.Map, new MapParams(MapEntryMode.None, SceneId.Menu));
            var button = Object.FindObjectOfType<Map.Metaworld.MetaworldButton>();
            Assert.True(button.transform.Find("_timer").gameObject.activeSelf);
            // The collider is off and the sprite shows the inactive look; the tk2d item is still
            // there, so the click below is made and the scene stays the Map.
            Assert.False(button.transform.Find("_collider").GetComponent<BoxCollider>().enabled);
            Assert.Equal("metaworld_button_inactive", button.transform.Find("_sprite").GetComponent<tk2dSprite>().CurrentSprite.name);
            PlayerInput.Click(HostFixture.Button(button, "OnClick"));
            host.Run(10);
            Assert.Equal("Map", host.SceneName);
        }

        [Fact]
        public void TheSceneControlsOpenTheSettingsAndGoBackFromTheMapToTheMenu()
        {
            GameHost host = StartAtMap(() => UserDataHolder.CheatOpenLevel(1, 3, false));
            var windows = Project<IWindowsController>(host);
            var controls = Object.FindObjectOfType<SceneControlsPanel.SceneControlsPanelController>();

            // Settings opens before the scene has shown; Shown then closes it with the other
            // popups.
            PlayerInput.Click(HostFixture.Button(controls, "SettingsButtonOnClick"));
            host.Run(10);
            Assert.True(windows.IsWindowOpened(WindowType.Settings));

            // The back key does what the exit button does, once the scene has shown: from the Map, back to the Menu.
            Shown(host);
            // Escape, once the scene has shown, takes the Map back to the Menu within 10 frames.
            PlayerInput.KeyDown(KeyCode.Escape);
            HostFixture.RunUntil(host, () => host.SceneName == "Menu", 10);
            host.Run(SETTLE);
            // On the Menu the same exit handler opens the Exit window instead of leaving the
            // scene.
            PlayerInput.Click(HostFixture.Button(Object.FindObjectOfType<SceneControlsPanel.SceneControlsPanelController>(), "ExitButtonOnClick"));
            host.Run(10);
            Assert.True(windows.IsWindowOpened(WindowType.Exit));
        }
    }
}
