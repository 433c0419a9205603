/*
 * Drives the game's window system end to end through a hosted engine, as a player would. Each test
 * starts a host at the menu on a fresh data folder and resolves the windows controller. It opens
 * windows either straight through the controller or by clicking the buttons the prefabs wire, runs
 * frames, and then checks window state, published events and saved player data. The helpers share
 * the host, the controller and the data folder, so Start must run before any of them. Start(again:
 * true) starts a new host on the same folder so a test can check what was saved. The later tests
 * check how the controller queues windows by priority, drops repeated requests and closes
 * everything when a scene loads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Servers;
using UnityEngine;
using Windows;
using Xunit;

namespace Game.Tests
{
    [Collection("Engine")]
    public partial class WindowsTests
    {
        /// <summary>
        /// Replaced on every Start. Each helper reaches scenes and containers through it, so none
        /// of them works before the first Start.
        /// </summary>
        private Host.GameHost _host;
        /// <summary>
        /// Resolved from the current host's project container. It is reassigned on every Start, so
        /// it never refers to a previous host's controller.
        /// </summary>
        private IWindowsController _windows;
        /// <summary>
        /// Kept across a restart, so Start(again: true) loads the same saved player data that the
        /// first host wrote.
        /// </summary>
        private string _data;

        /// <summary>
        /// With again false a new folder is made, so the test begins as a brand-new player. With
        /// again true the folder is reused, so the second host sees what the first one saved. In
        /// both cases the host starts at the menu and the controller is resolved again.
        /// </summary>
        private void Start(bool again = false)
        {
            if (!again)
            {
                _data = HostFixture.NewDataFolder();
            }
            _host = HostFixture.StartAtMenu(_data);
            _windows = _host.Project.Container.Resolve<IWindowsController>();
        }

        // Starts level 1 as the map does, and waits until its field is ready (the task window has closed itself).
        private void StartLevel()
        {
            // The level is started by publishing the request event, not by loading the scene, so
            // whatever subscribes to that event handles the start.
            EventPublisher.Publish(new GameStart.Events.GameStartRequired(new GameParams(0, 0, LevelType.Normal, LevelStartCallType.FromMap)));
            // The && keeps the Resolve from running until the scene name is already "Game", so the
            // game controller is only looked up in the game scene.
            var game = (Func<bool>) (() => _host.SceneName == "Game" && _host.Scene.Container.Resolve<global::Game.Game.GameController>().IsFieldInitialized);
            HostFixture.RunUntil(_host, game, 900);
        }

        // Opens the map as the menu's play does for a player who has won a level; the daily bonus it offers is taken.
        private void OpenMap()
        {
            // Entry mode None and the menu as the scene being left, which matches the params a
            // play from the menu passes.
            _host.Project.Container.Resolve<Scenes.IScenesController>().LoadScene(Scenes.SceneId.Map,
                new Map.MapParams(Map.MapEntryMode.None, Scenes.SceneId.Menu));
            // The wait depends on the daily bonus being offered. A caller must not have taken the
            // bonus earlier on the same data, or this condition is never met within the 300
            // frames.
            HostFixture.RunUntil(_host, () => _host.SceneName == "Map" && _windows.IsWindowOpened(WindowType.DailyBonus), 300);
            // Taking the reward is what closes the bonus window, which lets the map's next popups
            // follow.
            Press(Shown<Windows.DailyBonus.DailyBonusWindow>(), "GetButtonClick");
            // Any offer that follows is closed.
            while (_windows.IsAnyWindowOpened())
            {
                // Each pass clicks the close button of the window found last. The loop ends only
                // once the controller reports no open window, so every pass must close one window.
                Press(Shown<BaseWindow>(), "CloseButtonClick");
            }
        }

        /// <summary>
        /// Opens through the controller and runs 40 frames so the window is created and shown. It
        /// then returns the last shown instance of T, or null when none is found.
        /// </summary>
        private T Open<T>(WindowType type, BaseWindowParams @params = null) where T : BaseWindow
        {
            _windows.OpenWindow(type, @params);
            _host.Run(40);
            return Shown<T>();
        }

        /// <summary>
        /// Unity's FindObjectsOfType without its include-inactive flag skips inactive objects, so a
        /// window that is hidden under another is not found here. When several match, the last one
        /// is returned; when none match, null.
        /// </summary>
        private static T Shown<T>() where T : Component
        {
            return UnityEngine.Object.FindObjectsOfType<T>().LastOrDefault();
        }

        // The player's press on the button that sends that handler to target (the tk2d item the prefab wires).
        private void Press(Component target, string handler)
        {
            // HostFixture.Button looks up the button whose handler is the named method on target,
            // and the click goes through player input. The 40 frames give the handler's effects
            // time to show before the test reads them.
            PlayerInput.Click(HostFixture.Button(target, handler));
            _host.Run(40);
        }

        // The events of type T published while body runs.
        private static List<T> Published<T>(Action body) where T : class
        {
            // Collects events into a local list. The list lives only for this call, so each call
            // sees only the events raised while its body runs.
            var seen = new List<T>();
            // The handler is attached before the subscription is made, so no event published right
            // after subscribing is missed.
            Recorder<T>.OnEvent += seen.Add;
            // The subscription is registered by handler type, not by an instance. The static event
            // on Recorder<T> is what carries each message from that handler back to this list.
            EventSubscriptions.Add<Recorder<T>>();
            // try/finally makes sure the recorder is unsubscribed even when the body throws or an
            // assert inside it fails. Without it, later code would keep feeding a stale list.
            try
            {
                body();
            }
            finally
            {
                // Unsubscribes first and detaches the list second, the reverse of the setup order.
                EventSubscriptions.Remove<Recorder<T>>();
                Recorder<T>.OnEvent -= seen.Add;
            }
            // Empty when nothing of type T was published. Tests use Assert.Single or Assert.Empty
            // on it to check the exact count.
            return seen;
        }

        /// <summary>
        /// Handler that forwards every message to OnEvent. The event is static, so it is shared by
        /// all instances for the same T, and each closed T has its own event.
        /// </summary>
        public class Recorder<T> : IEventHandler<T> where T : class
        {
            public static event Action<T> OnEvent;

            public void Handle(T eventMessage)
            {
                // The ?. means a message that arrives while no list is attached is simply dropped.
                OnEvent?.Invoke(eventMessage);
            }
        }

        // ---- the jobs: each window reached as the player reaches it ----

        [Fact]
        public void SettingsOpensWithItsGroupAndCloses()
        {
            // A new player's data folder, so nobody is signed in.
            Start();
            var window = Open<Windows.Settings.SettingsWindow>(WindowType.Settings);
            Assert.True(_windows.IsWindowOpened(WindowType.Settings));
            // In the Menu, not signed in: the not-authorized group.
            Assert.True(window.transform.Find("_notAuthorizedGroup").gameObject.activeSelf);
            Assert.False(window.transform.Find("_authorizedGroup").gameObject.activeSelf);
            // The same window object is still read after closing, so closing deactivates it rather
            // than destroying it.
            Press(window, "CloseButtonClick");
            Assert.False(_windows.IsWindowOpened(WindowType.Settings));
            Assert.False(window.gameObject.activeSelf);
        }

        [Fact]
        public void SettingsSwitchesSoundAndMusicAndKeepsThem()
        {
            // The current option values are read first, so the test holds no matter how the
            // options start.
            Start();
            var window = Open<Windows.Settings.SettingsWindow>(WindowType.Settings);
            var buttons = Shown<Windows.Settings.SettingsButtonsGroup>();
            bool sound = UserDataHolder.Options.Sound;
            bool music = UserDataHolder.Options.Music;
            Press(buttons, "SoundButtonClick");
            Press(buttons, "MusicButtonClick");
            // Each press flips its own option and leaves the other one alone.
            Assert.Equal(!sound, UserDataHolder.Options.Sound);
            Assert.Equal(!music, UserDataHolder.Options.Music);

            // A new host on the same folder. The asserts that follow check the options loaded from
            // the saved data.
            Start(again: true);
            Assert.Equal(!sound, UserDataHolder.Options.Sound);
            Assert.Equal(!music, UserDataHolder.Options.Music);
        }

        [Fact]
        public void LanguageOpensFromSettingsSwitchesAndKeepsTheLanguage()
        {
            Start();
            Open<Windows.Settings.SettingsWindow>(WindowType.Settings);
            // The language window is opened from a button inside the settings window, not straight
            // through the controller.
            Press(Shown<Windows.Settings.SettingsButtonsGroup>(), "LanguageButtonClick");
            Assert.True(_windows.IsWindowOpened(WindowType.Language));
            // Picks the language that is not current: EN gives "RU", anything else gives "EN". The
            // same string is used both as the button's child name and as the expected ToString of
            // the new language.
            var other = Language.LanguageController.CurrentLanguage == Language.LangType.EN ? "RU" : "EN";
            var button = Shown<LanguageWindow>().transform.Find(other);

            // Choosing a language closes the language window as well as switching the language.
            Press(button, "OnClick");
            Assert.Equal(other, Language.LanguageController.CurrentLanguage.ToString());
            Assert.False(_windows.IsWindowOpened(WindowType.Language));
            // Settings, waiting under it, is shown again.
            Assert.True(Shown<Windows.Settings.SettingsWindow>() != null);

            Start(again: true);
            // Clears the static cached language by reflection, so CurrentLanguage is worked out
            // again from the restarted host's data. Without this, the cached value from before the
            // restart would pass the assert even if nothing had been saved.
            typeof(Language.LanguageController).GetField("_currentLanguage", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            Assert.Equal(other, Language.LanguageController.CurrentLanguage.ToString());
        }

        [Fact]
        public void GooglePlayGamesOpensFromSettingsAndSignsInOnlyWithThePlayGamesApp()
        {
            Start();
            Open<Windows.Settings.SettingsWindow>(WindowType.Settings);
            // The sign-in window for the play-games platform is reached from the settings buttons.
            Press(Shown<Windows.Settings.SettingsButtonsGroup>(), "GPGButtonClick");
            var window = Shown<Windows.GooglePlayGames.GPGWindow>();
            // With no account signed in, the not-authorized group is the one shown.
            Assert.True(window.transform.Find("_noAuthorizedGroup").gameObject.activeSelf);
            Assert.False(window.transform.Find("_authorizedGroup").gameObject.activeSelf);

            // Without the Play Games app on the device the button does nothing: no sign-in starts.
            var logged = Published<GPG.Events.GPGLoggedEvent>(() => Press(window, "LoginButtonClick"));
            Assert.Empty(logged);
            // Checks the platform's own singleton as well as the event, so a sign-in that happened
            // without publishing the event would still be caught.
            Assert.False(global::GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated());
            Assert.True(window.transform.Find("_noAuthorizedGroup").gameObject.activeSelf);
            Assert.True(_windows.IsWindowOpened(WindowType.GPG));
        }

        [Fact]
        public void PlayAsksForASignInThatFailsUnavailableAndPlayGoesOn()
        {
            Start();
            // Play is pressed in the menu view, and the sign-in prompt comes up for a new player.
            Press(Shown<Menu.MenuView>(), "PlayButtonClick");
            var auth = Shown<Windows.Authorization.AuthWindow>();
            Assert.True(_windows.IsWindowOpened(WindowType.Auth));
            // When the window first opens, the group of the first state in StatesData is the one
            // shown.
            Assert.True(auth.StatesData[0].Group.activeSelf);

            Press(auth, "VkButtonClick");
            // Extra frames so the sign-in attempt started by the click has time to finish.
            _host.Run(120);
            // The sign-in stand-in reports VK unavailable: the window shows its Fail state and may be closed again.
            Assert.True(auth.StatesData.Single(s => s.State == Windows.Authorization.AuthWindow.State.Fail).Group.activeSelf);
            // Once the window is in the Fail state the player may close it.
            Assert.True(auth.IsUserCanCloseWindow);

            // Closing the prompt is what lets play continue. The start request is captured while
            // the close happens.
            var started = Published<GameStart.Events.GameStartRequired>(() => Press(auth, "CloseButtonClick"));
            Assert.False(_windows.IsWindowOpened(WindowType.Auth));
            // Not signed in and the first level not played yet: play starts level 1.
            Assert.Equal(0, Assert.Single(started).Params.Level);
        }

        [Fact]
        public void ConfirmSocialSignsOutThenStartsTheSignInThatEndsUnavailable()
        {
            Start();
            // Opened with a social network type, and the icon is chosen from that type.
            var window = Open<Windows.ConfirmSocial.ConfirmSocialWindow>(WindowType.ConfirmSocial, new Windows.ConfirmSocial.ConfirmSocialWindowParams(Social.SocialNetworkType.VK));
            // The sprite name is "icon_" followed by the network type's name.
            Assert.Equal("icon_VK", window.transform.Find("_socialIcon").GetComponent<tk2dSprite>().CurrentSprite.name);

            var failed = Published<Social.Events.AuthFailed>(() =>
            {
                // The click is made directly rather than through Press. Press runs 40 frames,
                // which could pass the moment the spinner shows; two frames check the spinner
                // while the sign-in is still pending.
                PlayerInput.Click(HostFixture.Button(window, "LoginButtonClick"));
                _host.Run(2);
                Assert.True(window.transform.Find("_spinner").gameObject.activeSelf);
                // Enough frames for the pending sign-in to end and for the window to react to
                // that.
                _host.Run(120);
            });
            // The sign-in stand-in answers unavailable: the sign-in fails and the window closes itself.
            Assert.NotEmpty(failed);
            Assert.False(_windows.IsWindowOpened(WindowType.ConfirmSocial));
            // After the failed sign-in the social controller reports no current network, so the
            // player stays signed out.
            Assert.Equal(Social.SocialNetworkType.None, _host.Project.Container.Resolve<Social.ISocialController>().GetCurrentType());
        }

        [Fact]
        public void BankShowsItsPacksAndAnUnpaidPurchaseFails()
        {
            Start();
            // The coin balance is read before opening, so the test does not depend on the starting
            // amount.
            var coins = _host.Project.Container.Resolve<Currency.ICoinsController>();
            int before = coins.GetCoinsCount();
            var window = Open<Windows.Bank.BankWindow>(WindowType.Bank,
                new Windows.Bank.BankWindowParams(new Payment.TransactionContext(Payment.TransactionReason.Coins)));
            // The bank shows four packs, and the first one has both a price text and a coin-amount
            // text filled in.
            Assert.Equal(4, window.offers.Count);
            Assert.False(string.IsNullOrEmpty(window.offers[0].Price.Text));
            Assert.False(string.IsNullOrEmpty(window.offers[0].Coins.Text));

            // Each pack item carries its own purchase button, so the press targets the offer and
            // not the window.
            Press(window.offers[0], "PurchaseButtonClick");
            // Billing answers unpaid (not supported): the purchase never completes, the spinner stays and no coins come.
            Assert.False(window.Content.activeSelf);
            Assert.True(window.Spinner.activeSelf);
            Assert.Equal(before, coins.GetCoinsCount());

            // Closing publishes exactly one UserClosedBankWindow, and the coins are still
            // unchanged afterwards.
            var closed = Published<Windows.Bank.Events.UserClosedBankWindow>(() => Press(window, "CloseButtonClick"));
            Assert.False(_windows.IsWindowOpened(WindowType.Bank));
            Assert.Single(closed);
            Assert.Equal(before, coins.GetCoinsCount());
        }

        [Fact]
        public void LivesBuysFiveLivesForFourHundredCoins()
        {
            Start();
            var lives = _host.Project.Container.Resolve<Lives.ILivesController>();
            var coins = _host.Project.Container.Resolve<Currency.ICoinsController>();
            // One life is spent first, so the purchase has room to add lives.
            lives.DecreaseLives();
            // A new player's 250 coins plus these 250 make 500. After the 400-coin price the
            // balance is 100, as checked below.
            coins.IncreaseCoinsCount(250);
            int count = lives.GetLivesCount();
            var window = Open<Windows.Lives.LivesWindow>(WindowType.Lives, new Windows.Lives.LivesWindowParams(Windows.Lives.LivesWindowCallReason.LivesButtonClick));

            Press(window, "BuyButtonClick");
            Assert.Equal(100, coins.GetCoinsCount());
            // The lives are capped by MAX_LIVES. For example, with a cap of 5 and 4 lives left,
            // buying 5 gives 5, not 9.
            Assert.Equal(Math.Min(Lives.LivesController.MAX_LIVES, count + 5), lives.GetLivesCount());
            Assert.False(_windows.IsWindowOpened(WindowType.Lives));
        }

        [Fact]
        public void DailyBonusShowsTheDaysAndGivesTheRewardOfTheDay()
        {
            Start();
            var coins = _host.Project.Container.Resolve<Currency.ICoinsController>();
            var dailyBonus = _host.Project.Container.Resolve<DailyBonus.IDailyBonusController>();
            // A brand-new player is offered the bonus straight away.
            Assert.True(dailyBonus.IsDailyBonusAvailable());
            int before = coins.GetCoinsCount();
            bool called = false;
            // The callback passed in the params only flips called, which is checked after the
            // reward is taken.
            var window = Open<Windows.DailyBonus.DailyBonusWindow>(WindowType.DailyBonus, new Windows.DailyBonus.DailyBonusWindowParams(() => called = true));
            // Seven day nodes. Only the first one shows the today marker, since this player has
            // never claimed a day.
            Assert.Equal(7, window.Nodes.Count);
            Assert.True(window.Nodes[0].transform.Find("_todayObject").gameObject.activeSelf);
            Assert.False(window.Nodes[1].transform.Find("_todayObject").gameObject.activeSelf);

            Press(window, "GetButtonClick");
            // Day 1 gives 10 coins; the next day is due tomorrow.
            Assert.Equal(before + 10, coins.GetCoinsCount());
            // Claiming moves the current day on to 1, and the bonus is not offered again until the
            // next day comes.
            Assert.Equal(1, dailyBonus.GetCurrentDay());
            Assert.False(dailyBonus.IsDailyBonusAvailable());
            Assert.True(called);
            Assert.False(_windows.IsWindowOpened(WindowType.DailyBonus));
        }

        [Fact]
        public void ScratchLotteryPlaysTheFreeTicketRewardsThreeCellsAndAsksCoinsForTheNextRound()
        {
            Start();
            var coins = _host.Project.Container.Resolve<Currency.ICoinsController>();
            var bonuses = _host.Project.Container.Resolve<global::Bonuses.IBonusesController>();
            var lottery = _host.Project.Container.Resolve<Windows.ScratchLottery.ScratchLotteryController>();
            int coinsBefore = coins.GetCoinsCount();
            // The bonus count is the sum of the Single, Line and Mixer bonus types, so a prize of
            // any of those types is counted.
            int bonusesBefore = bonuses.GetBonusCount(BonusType.Single) + bonuses.GetBonusCount(BonusType.Line) + bonuses.GetBonusCount(BonusType.Mixer);
            var window = Open<Windows.ScratchLottery.ScratchLotteryWindow>(WindowType.ScratchLottery);
            // Texts are compared with their keys as the host shows them. "x1" before the
            // free-ticket key is the ticket count.
            Assert.Equal("x1 ScratchLotteryWindowFree", window.transform.Find("_buttonTextFree").GetComponent<TextMeshController>().Text);

            // The new player's free ticket starts a round; three scratched cells end it.
            Press(window, "SlotsButtonOnClick");
            // Starting the round uses up the one free ticket and marks the round as in progress.
            Assert.Equal(0, lottery.GetData().Tickets);
            Assert.True(lottery.GetData().IsInProcess);
            var slots = window.GetComponentsInChildren<Windows.ScratchLottery.Slot>();
            Press(slots[0], "OnClick");
            Assert.Single(lottery.GetData().OpenedSlots);
            // Scratching a cell that is already open adds nothing, so the count stays at one.
            Press(slots[0], "OnClick");
            Assert.Single(lottery.GetData().OpenedSlots);
            Press(slots[4], "OnClick");
            // Three different cells end the round, and the list of opened cells is cleared for the
            // next one.
            Press(slots[8], "OnClick");
            Assert.False(lottery.GetData().IsInProcess);
            Assert.Empty(lottery.GetData().OpenedSlots);

            // 25 coins always; a pair adds one bonus, three of a kind ten.
            var types = new[] { slots[0], slots[4], slots[8] }.Select(slot => slot.SlotType).ToList();
            // The largest group of equal slot types decides the prize. For [A, A, B] the largest
            // group is 2, so 1 bonus; for [A, B, C] it is 1, so none; for [A, A, A] it is 3, so
            // 10.
            int same = types.GroupBy(t => t).Max(g => g.Count());
            int bonusesWon = same == 3 ? 10 : same == 2 ? 1 : 0;
            // 25 coins whatever the cells show. A new player has 250, so the balance becomes 275.
            Assert.Equal(coinsBefore + 25, coins.GetCoinsCount());
            Assert.Equal(bonusesBefore + bonusesWon, bonuses.GetBonusCount(BonusType.Single) + bonuses.GetBonusCount(BonusType.Line) + bonuses.GetBonusCount(BonusType.Mixer));
            // Frames run before the next press so the end of the round has played out.
            _host.Run(300);

            // No ticket left and fewer than 500 coins: the bank opens for the round.
            Press(window, "SlotsButtonOnClick");
            Assert.True(_windows.IsWindowOpened(WindowType.Bank));
            // The round does not start when the bank opens, so the lottery is not in progress.
            Assert.False(lottery.GetData().IsInProcess);
        }

        [Fact]
        public void ApplicationUpdateFromTheMenuShowsTheNewVersionOpensTheStoreAndClosesOnReturn()
        {
            // The server is disposed when the using block ends, after the whole flow has run
            // against it.
            using (var server = new UpdateServerStandIn("1.3.0"))
            {
                // Set before Start, so the host that starts reads the server address from the
                // environment.
                Environment.SetEnvironmentVariable("APPLICATION_UPDATE_SERVER_URL", server.Url);
                try
                {
                    Start();
                    var update = _host.Project.Container.Resolve<global::ApplicationUpdate.IApplicationUpdateController>();
                    // Waits until the update controller reports the version the server announces.
                    HostFixture.RunUntil(_host, () => update.NewVersion == "1.3.0", 300);
                }
                finally
                {
                    // The finally block clears the variable even if starting or waiting throws, so
                    // later tests do not talk to this server.
                    Environment.SetEnvironmentVariable("APPLICATION_UPDATE_SERVER_URL", null);
                }
                // The update window is opened from the menu's own button.
                Press(Shown<Menu.MenuView>(), "ApplicationUpdateButtonClick");
                var window = Shown<Windows.ApplicationUpdate.ApplicationUpdateWindow>();
                Assert.Equal("What is new in 1.3.0", window.transform.Find("_updateMessage").GetComponent<TextMeshController>().Text);

                Press(window, "UpdateButtonClick");
                // Application.OpenedUrls keeps the opened addresses in order. Last() is the one
                // the update button just opened.
                Assert.StartsWith("https://play.google.com/store/apps/details", Application.OpenedUrls.Last());
                // The player comes back from the store: the window closes.
                PlayerLoop.SendApplicationPause(true);
                _host.Run(1);
                PlayerLoop.SendApplicationPause(false);
                _host.Run(40);
                Assert.False(_windows.IsWindowOpened(WindowType.ApplicationUpdate));
            }
        }

        [Fact]
        public void TheBackKeyInTheMenuAsksBeforeQuittingAndIsIgnoredUnderAWindow()
        {
            Start();
            // Escape is the back key. In the menu it opens the exit window rather than quitting.
            PlayerInput.KeyDown(KeyCode.Escape);
            _host.Run(40);
            var exit = Shown<Windows.Exit.ExitWindow>();
            Assert.True(_windows.IsWindowOpened(WindowType.Exit));
            // A second back press while the exit window is open must not open another one. Exactly
            // one instance is expected.
            PlayerInput.KeyDown(KeyCode.Escape);
            _host.Run(40);
            Assert.Single(UnityEngine.Object.FindObjectsOfType<Windows.Exit.ExitWindow>());

            Press(exit, "QuitButtonClick");
            // The quit button asks the player loop to quit. The test only reads the recorded
            // request.
            Assert.True(PlayerLoop.QuitRequested);
        }

        [Fact]
        public void ThePaywallOpensTheNextSeasonOnceForFreeAndTheNewSeasonWindowMovesTheMapOn()
        {
            Start();
            // Twenty wins in season 0, levels 0 through 19, so the click below lands on the level
            // that follows them.
            for (int level = 0; level < 20; level++)
            {
                UserDataHolder.EndBattle(new LevelEndData { IsWin = true, Season = 0, Level = level, LevelType = LevelType.Normal, Points = 1000, Stars = 1 });
            }
            OpenMap();
            EventPublisher.Publish(new Map.Levels.Events.LevelClicked(0, 20));
            _host.Run(60);
            var paywall = Shown<Windows.Paywall.PaywallWindow>();
            // The free group is shown because this player has not used the free opening yet.
            Assert.True(paywall.transform.Find("_freeAvailableGroup").gameObject.activeSelf);
            Assert.False(paywall.transform.Find("_defaultGroup").gameObject.activeSelf);

            // Too few coins for 700: the bank opens for the season.
            Press(paywall, "BuyButtonClick");
            Assert.True(_windows.IsWindowOpened(WindowType.Bank));
            Press(Shown<Windows.Bank.BankWindow>(), "CloseButtonClick");
            // Closing the bank without paying leaves the season closed.
            Assert.False(UserDataHolder.IsSeasonOpened(0));

            Press(paywall, "GetForFreeButtonClick");
            Assert.True(UserDataHolder.IsSeasonOpened(0));
            // The free opening is marked used, so it is offered only once.
            Assert.True(UserDataHolder.IsFreePaywallUsed());
            Assert.False(_windows.IsWindowOpened(WindowType.Paywall));
            var newSeason = Shown<Windows.NewSeason.NewSeasonWindow>();
            Assert.True(_windows.IsWindowOpened(WindowType.NewSeason));

            Press(newSeason, "GoAheadWindowClick");
            _host.Run(120);
            Assert.False(_windows.IsWindowOpened(WindowType.NewSeason));
            // Going ahead from the new-season window moves the map's current season to 1.
            Assert.Equal(1, _host.Scene.Container.Resolve<Map.IMapModel>().CurrentSeason);
        }

        [Fact]
        public void LevelWinShowsTheResultAndNextGoesToTheMapToStartTheNextLevel()
        {
            Start();
            StartLevel();
            // As TaskController does on a win: the result is saved, then the win is published.
            var result = UserDataHolder.EndBattle(new LevelEndData { IsWin = true, Season = 0, Level = 0, LevelType = LevelType.Normal, Points = 1500, Stars = 2 });
            // Passing the saved result along with the event means the window shows exactly what
            // was stored.
            EventPublisher.Publish(new global::Game.Task.Events.UserWonLevel(0, 0, LevelType.Normal, result));
            _host.Run(120);
            var window = Shown<Windows.LevelWin.LevelWinWindow>();
            Assert.Equal("WinWindowTitle", window.WindowTitle.Text);
            Assert.Equal("LevelStartWindowScore", window.Score.Text);
            // Two stars earned means the first two star objects are shown and the third is not.
            Assert.Equal(new[] { true, true, false }, window.Stars.Select(s => s.Star.activeSelf));

            // The first win of the last opened level: the map opens to move on to the next one.
            Assert.Equal(1, UserDataHolder.GetOpenedLevel().OpenedLevel);
            Press(window, "NextButtonClick");
            Assert.False(_windows.IsWindowOpened(WindowType.LevelWin));
            // The Next press switches the scene to the map.
            Assert.Equal("Map", _host.SceneName);
        }

        [Fact]
        public void EndMovesSellsMovesForCoinsAtARisingPriceAndEndingTheGameShowsTheDefeat()
        {
            Start();
            StartLevel();
            var coins = _host.Project.Container.Resolve<Currency.ICoinsController>();
            // The moves controller comes from the game scene's container, so it can only be
            // resolved once the level is running.
            var moves = _host.Scene.Container.Resolve<global::IMovesController>();
            var window = Open<Windows.EndMoves.EndMovesWindow>(WindowType.EndMoves);
            // The first offer in a level is priced at 400.
            Assert.Equal("400", window.transform.Find("_prices0").GetComponent<TextMeshController>().Text);

            // 250 coins are too few: the bank opens for the moves.
            Press(window, "BuyLivesButtonClick");
            Assert.True(_windows.IsWindowOpened(WindowType.Bank));
            Press(Shown<Windows.Bank.BankWindow>(), "CloseButtonClick");

            // 250 plus 250 makes 500. Paying 400 leaves the 100 checked below.
            coins.IncreaseCoinsCount(250);
            int before = moves.RemainingMoves;
            var bought = Published<Windows.EndMoves.Events.UserBoughtMovesForCoins>(() => Press(window, "BuyLivesButtonClick"));
            Assert.Single(bought);
            Assert.Equal(100, coins.GetCoinsCount());
            // One purchase adds 5 moves and closes the window.
            Assert.Equal(before + 5, moves.RemainingMoves);
            Assert.False(_windows.IsWindowOpened(WindowType.EndMoves));

            window = Open<Windows.EndMoves.EndMovesWindow>(WindowType.EndMoves);
            // The second offer in the same level costs 500, so the price rises after each
            // purchase.
            Assert.Equal("500", window.transform.Find("_prices0").GetComponent<TextMeshController>().Text);
            Press(window, "EndGameButtonClick");
            // Ending the game needs frames for the defeat window to replace this one.
            _host.Run(120);
            Assert.False(_windows.IsWindowOpened(WindowType.EndMoves));
            var defeat = Shown<Windows.LevelDefeat.LevelDefeatWindow>();
            Assert.True(_windows.IsWindowOpened(WindowType.LevelDefeat));
            Assert.Equal(string.Format("{0}", "LooseWindowTitle"), defeat.WindowTitle.Text);

            // Restarting reloads the game scene. The call type is read from the params stored for
            // that scene.
            Press(defeat, "RestartButtonClick");
            // The level starts again, as a restart after a loss.
            var started = _host.Project.Container.Resolve<Scenes.SceneParamsHolder>().GetParams<GameParams>(Scenes.SceneId.Game);
            Assert.Equal(LevelStartCallType.RestartAfterLose, started.CallType);
            Assert.Equal("Game", _host.SceneName);
        }

        [Fact]
        public void ClearFieldSellsTheClearingForCoinsOrReportsTheRetry()
        {
            Start();
            StartLevel();
            var coins = _host.Project.Container.Resolve<Currency.ICoinsController>();
            var results = new List<Windows.ClearField.ClearFieldResult>();
            // The callback records each result. The same params are used again for the second
            // opening below.
            var @params = new Windows.ClearField.ClearFieldWindowParams(Windows.ClearField.ClearFieldType.Bombs, (type, result) => results.Add(result));
            var window = Open<Windows.ClearField.ClearFieldWindow>(WindowType.ClearField, @params);
            // The window's child matching the clear type is shown, and the other type's child is
            // hidden.
            Assert.True(window.transform.Find("Bombs").gameObject.activeSelf);
            Assert.False(window.transform.Find("Cats").gameObject.activeSelf);

            // 250 coins are too few for 400: the bank opens and the window waits.
            Press(window, "BuyButtonClick");
            Assert.True(_windows.IsWindowOpened(WindowType.Bank));
            // While the bank is open the window reports nothing, so the caller is still waiting.
            Assert.Empty(results);
            Press(Shown<Windows.Bank.BankWindow>(), "CloseButtonClick");

            // 250 plus 150 is exactly 400, so the price is met and the balance drops to 0.
            coins.IncreaseCoinsCount(150);
            Press(window, "BuyButtonClick");
            Assert.Equal(0, coins.GetCoinsCount());
            Assert.Equal(Windows.ClearField.ClearFieldResult.UserBoughtClearField, Assert.Single(results));
            Assert.False(_windows.IsWindowOpened(WindowType.ClearField));

            window = Open<Windows.ClearField.ClearFieldWindow>(WindowType.ClearField, @params);
            Press(window, "RetryButtonClick");
            // Last() is read because the list still holds the earlier purchase result.
            Assert.Equal(Windows.ClearField.ClearFieldResult.UserCancelledPurchase, results.Last());
            Assert.False(_windows.IsWindowOpened(WindowType.ClearField));
        }

        [Fact]
        public void LeavingALevelFromItsExitWindowCountsAsALoss()
        {
            Start();
            StartLevel();
            // As the scene controls' exit button does in the game scene.
            var exit = Open<Windows.LevelExit.LevelExitWindow>(WindowType.LevelExit);
            Assert.Equal("LevelExitWindowText", exit.transform.Find("_message").GetComponent<TextMeshController>().Text);
            // Cancelling closes the exit window and opens nothing else.
            Press(exit, "CancelButtonClick");
            Assert.False(_windows.IsAnyWindowOpened());

            exit = Open<Windows.LevelExit.LevelExitWindow>(WindowType.LevelExit);
            // Leaving the level brings up the defeat window after a few frames.
            Press(exit, "ExitButtonClick");
            _host.Run(120);
            Press(Shown<Windows.LevelDefeat.LevelDefeatWindow>(), "RestartButtonClick");
            // A restart after leaving is told apart from a restart after losing by its call type.
            Assert.Equal(LevelStartCallType.RestartAfterExit,
                _host.Project.Container.Resolve<Scenes.SceneParamsHolder>().GetParams<GameParams>(Scenes.SceneId.Game).CallType);
        }

        [Fact]
        public void TheMixInfoClosesItselfAfterItsTimeOrOnATap()
        {
            Start();
            StartLevel();
            var game = _host.Scene.Container.Resolve<global::Game.Game.GameController>();
            int closed = 0;
            // The callback passed in counts how many times the info window has closed.
            game.ShowMixWindow(() => closed++);
            _host.Run(30);
            var info = Shown<Windows.Info.InfoWindow>();
            Assert.Equal("InfoWindowMixer", info.transform.Find("_message").GetComponent<TextMeshController>().Text);
            // With no input the window closes itself within 300 frames.
            HostFixture.RunUntil(_host, () => closed == 1, 300);
            Assert.False(_windows.IsWindowOpened(WindowType.Info));

            game.ShowMixWindow(() => closed++);
            _host.Run(30);
            // A tap at any screen point, here (10, 10), closes the window early, which makes the
            // count reach 2.
            PlayerInput.Press(10, 10);
            _host.Run(40);
            Assert.Equal(2, closed);
        }

        [Fact]
        public void OnTheMapTheDailyBonusComesFirstThenTheNoviceOfferOnceLevelTenIsPassed()
        {
            Start();
            // Ten wins in season 0 pass level ten, which the novice offer checks for.
            for (int level = 0; level < 10; level++)
            {
                UserDataHolder.EndBattle(new LevelEndData { IsWin = true, Season = 0, Level = level, LevelType = LevelType.Normal, Points = 1000, Stars = 1 });
            }
            _host.Project.Container.Resolve<Scenes.IScenesController>().LoadScene(Scenes.SceneId.Map,
                new Map.MapParams(Map.MapEntryMode.None, Scenes.SceneId.Menu));
            HostFixture.RunUntil(_host, () => _windows.IsWindowOpened(WindowType.DailyBonus), 300);
            // The offer does not open at the same time as the daily bonus. It waits its turn.
            Assert.False(_windows.IsWindowOpened(WindowType.RegularOffers));

            // Closing the daily bonus opens the next popup: the offer for a new player with few coins.
            Press(Shown<Windows.DailyBonus.DailyBonusWindow>(), "GetButtonClick");
            HostFixture.RunUntil(_host, () => _windows.IsWindowOpened(WindowType.RegularOffers), 120);
            var offers = Shown<Windows.RegularOffers.RegularOffersWindow>();
            // Only the novice variant of the offers window is shown. The other variant's child
            // stays hidden.
            Assert.True(offers.transform.Find("Novice").gameObject.activeSelf);
            Assert.False(offers.transform.Find("Fairytale").gameObject.activeSelf);

            // Buying it goes to the unpaid store; the window closes and no popup follows.
            var bought = Published<Payment.Events.ItemPurchaseStarted>(() => Press(offers.transform.Find("Novice"), "OnBuyButtonClick"));
            Assert.Equal(ShopItemType.OfferNovice, Assert.Single(bought).ShopType);
            // After the buy neither the offer nor any later popup is left open.
            Assert.False(_windows.IsAnyWindowOpened());
        }

        [Fact]
        public void ARunningSeasonOfferOpensBeforeTheDailyBonusAndItsBuyGoesToTheStore()
        {
            Start();
            for (int level = 0; level < 20; level++)
            {
                UserDataHolder.EndBattle(new LevelEndData { IsWin = true, Season = 0, Level = level, LevelType = LevelType.Normal, Points = 1000, Stars = 1 });
            }
            // The paywall level is recorded as won too, so the next season counts as opened.
            UserDataHolder.EndBattle(new LevelEndData { IsWin = true, Season = 0, Level = 20, LevelType = LevelType.PayWall, Points = 1000, Stars = 1 });
            // The first win of a season starts the offer (as TaskController reports the win).
            EventPublisher.Publish(new global::Game.Task.Events.UserWonLevel(1, 0, LevelType.Normal, UserDataHolder.EndBattle(
                new LevelEndData { IsWin = true, Season = 1, Level = 0, LevelType = LevelType.Normal, Points = 1000, Stars = 1 })));

            _host.Project.Container.Resolve<Scenes.IScenesController>().LoadScene(Scenes.SceneId.Map,
                new Map.MapParams(Map.MapEntryMode.None, Scenes.SceneId.Menu));
            // Waits for the first window of any kind, then runs 40 more frames so it has fully
            // appeared before being checked.
            HostFixture.RunUntil(_host, () => _windows.IsAnyWindowOpened(), 300);
            _host.Run(40);
            // The running season offer takes the first place ahead of the daily bonus.
            Assert.False(_windows.IsWindowOpened(WindowType.DailyBonus));
            var offer = Shown<Windows.SeasonOffer.NewSeason.NewSeasonOfferWindow>();
            // A timer starting "23:59:" means just under a day is left, since the offer began with
            // the win just published.
            Assert.StartsWith("23:59:", offer.transform.Find("_timerText").GetComponent<TextMeshController>().Text);
            Assert.Equal("4.99 USD", offer.transform.Find("_price").GetComponent<TextMeshController>().Text);

            // Buying only starts a store purchase, which is captured as a single event with the
            // offer's shop type.
            var started = Published<Payment.Events.ItemPurchaseStarted>(() => Press(offer, "OnBuyButtonClick"));
            Assert.Equal(ShopItemType.NewSeasonOffer, Assert.Single(started).ShopType);
            // Unpaid, the offer stays; closing it lets the daily bonus follow.
            Press(offer, "CloseButtonClick");
            HostFixture.RunUntil(_host, () => _windows.IsWindowOpened(WindowType.DailyBonus), 120);
        }

        // The params each window is opened with by the code that opens it.
        private static BaseWindowParams ParamsFor(WindowType type)
        {
            // Gives each window type the params its opener passes. Types that open without params
            // get null from the default branch.
            switch (type)
            {
                case WindowType.Auth: return new Windows.Authorization.AuthWindowParams(null, Windows.Authorization.AuthWindowCallReason.PlayButton, Social.SocialNetworkType.None);
                case WindowType.Bank: return new Windows.Bank.BankWindowParams(new Payment.TransactionContext(Payment.TransactionReason.Coins));
                case WindowType.LevelTask: return new Windows.LevelTask.LevelTaskWindowParams(null);
                case WindowType.LevelDefeat: return new Windows.LevelDefeat.LevelDefeatWindowParams(default(Windows.LevelDefeat.LevelLoseContext));
                case WindowType.Tutorial: return new Windows.Tutorial.TutorialWindowParams(null);
                case WindowType.ConfirmSocial: return new Windows.ConfirmSocial.ConfirmSocialWindowParams(Social.SocialNetworkType.VK);
                case WindowType.Paywall: return new Windows.Paywall.PaywallWindowParams(1, Windows.Paywall.PaywallWindowCallReason.FromMap);
                case WindowType.RateApp: return new Windows.RateApp.RateAppWindowParams(null);
                case WindowType.Lives: return new Windows.Lives.LivesWindowParams(Windows.Lives.LivesWindowCallReason.LivesButtonClick);
                case WindowType.BuyBonus: return new Windows.BuyBonus.BuyBonusWindowParams(default(BonusType), null, default(Windows.BuyBonus.UseBonusCallReason));
                case WindowType.DailyBonus: return new Windows.DailyBonus.DailyBonusWindowParams(null);
                case WindowType.LevelStart: return new Windows.LevelStart.LevelStartWindowParams(0, 0, LevelType.Normal);
                case WindowType.Ad: return new Windows.Ad.AdWindowParams(Ads.AdsContext.Coins);
                case WindowType.RegularOffers: return new Windows.RegularOffers.RegularOffersWindowParams(RegularOffers.RegularOfferType.Novice, null, default(Windows.RegularOffers.PopupWindowShowPlace));
                // Building these params records a win of level 0 in the player data through
                // EndBattle every time this branch runs.
                case WindowType.LevelWin: return new Windows.LevelWin.LevelWinWindowParams(UserDataHolder.EndBattle(
                    new LevelEndData { IsWin = true, Season = 0, Level = 0, LevelType = LevelType.Normal, Points = 1000, Stars = 1 }));
                case WindowType.Info: return new Windows.Info.InfoWindowParams(Windows.Info.InfoWindowType.Mixer, null);
                case WindowType.LivesGift: return new Windows.LivesGift.LivesGiftWindowParams(null);
                case WindowType.ApplicationUpdate: return new Windows.ApplicationUpdate.ApplicationUpdateWindowParams(ApplicationUpdate.ApplicationUpdateCallReason.FromMenuWindow, null);
                case WindowType.ClearField: return new Windows.ClearField.ClearFieldWindowParams(Windows.ClearField.ClearFieldType.Bombs, null);
                case WindowType.InviteFriends: return new Windows.InviteFriends.InviteFriendsWindowParams(null, Windows.InviteFriends.InviteFriendsCallReason.Click);
                case WindowType.Request: return new Windows.Request.RequestWindowLivesParams(default(Windows.Request.RequestWindowType), null, Windows.Lives.LivesWindowCallReason.LivesButtonClick);
                // As a purchase whose check failed.
                case WindowType.PurchaseFailed: return new Windows.PurchaseFailed.PurchaseFailedWindowParams(
                    new PurchaseData { CheckResult = new DefaultPaymentCheckResult(new DefaultPaymentCheckItem()) });
                // A new GameObject carrying a sprite is created for the banner on every call.
                case WindowType.CrossPromo: return new Windows.CrossPromo.CrossPromoWindowParams(
                    new JsonObject.JSON("{\"ProjectSlug\": \"p\", \"Url\": \"http://localhost/\"}"), new GameObject("Banner").AddComponent<tk2dSprite>(), null);
                case WindowType.LevelStartMetaworldV2: return new Windows.LevelStart.LevelStartWindowParams(0, 0, LevelType.MetaworldV2);
                // The MetaworldV2 win and defeat windows reuse the params of the ordinary win and
                // defeat windows.
                case WindowType.LevelWinMetaworldV2: return ParamsFor(WindowType.LevelWin);
                case WindowType.LevelDefeatMetaworldV2: return ParamsFor(WindowType.LevelDefeat);
                case WindowType.MetaworldV2Message: return new Windows.MetaworldV2Message.MetaworldV2MessageWindowParams(default(Windows.MetaworldV2Message.MetaworldV2MessageWindowType));
                case WindowType.VelvetSeason:
                case WindowType.ValentinesDay:
                case WindowType.NewSeasonOffer:
                case WindowType.EasterSpecialOffer:
                case WindowType.IndependenceDayOffer:
                case WindowType.IndependenceDayOfferDiscount:
                    return new Windows.SeasonOffer.SeasonOfferWindowParams(null, Windows.RegularOffers.PopupWindowShowPlace.ButtonClick);
                // Null for every type not listed above. Those windows are opened with no params.
                default: return null;
            }
        }

        // The scene each window needs: the game's windows open over a level, the map's over the map.
        private static readonly WindowType[] GameWindows =
        {
            WindowType.LevelExit, WindowType.LevelTask, WindowType.LevelDefeat, WindowType.Tutorial, WindowType.EndMoves,
            WindowType.BuyBonus, WindowType.LevelWin, WindowType.Info, WindowType.ClearField, WindowType.VideoSkipped,
            WindowType.LevelWinMetaworldV2, WindowType.LevelDefeatMetaworldV2, WindowType.Champion
        };

        /// <summary>
        /// Windows opened only after OpenMap. Types in neither list are opened in the menu scene.
        /// </summary>
        private static readonly WindowType[] MapWindows =
        {
            WindowType.Paywall, WindowType.LevelStart, WindowType.SeasonsList, WindowType.NewSeason, WindowType.RegularOffers,
            WindowType.VelvetSeason
        };

        // Windows no flow of the code can open, left out with the reason.
        private static readonly Dictionary<WindowType, string> Unopenable = new Dictionary<WindowType, string>
        {
            // Nothing publishes RequestOfferWallWindowEvent nor subscribes its handler, and the window injects the
            // old IAnalyticsController, which nothing implements.
            { WindowType.OfferWall, "no request" },
        };

        [Fact]
        public void EveryWindowOpensThroughTheControllerInItsSceneAndClosesAgain()
        {
            Start();
            // Every WindowType value except the ones in Unopenable is tried.
            var all = Enum.GetValues(typeof(WindowType)).Cast<WindowType>().Where(t => !Unopenable.ContainsKey(t)).ToList();
            var failed = new List<string>();
            // Shared by the three scenes. Failures are collected rather than thrown, so one run
            // reports every window that goes wrong.
            Action<IEnumerable<WindowType>> openEach = types =>
            {
                foreach (var type in types)
                {
                    // The log count before opening, so only messages raised by this window are
                    // checked.
                    int logged = Debug.Messages.Count;
                    _windows.OpenWindow(type, ParamsFor(type));
                    _host.Run(40);
                    // The shown window is matched by its class name, the type name plus "Window".
                    // A class named any other way is counted as not shown.
                    var window = UnityEngine.Object.FindObjectsOfType<BaseWindow>().LastOrDefault(w => w.GetType().Name == type + "Window");
                    // Shown requires all four: the controller lists the window, its object exists,
                    // it is active and it is initialized.
                    bool shown = _windows.IsWindowOpened(type) && window != null && window.gameObject.activeSelf && window.IsInitialized;
                    // Closed through the controller, not by a button, so windows without a close
                    // button are covered too.
                    _windows.CloseWindow(type);
                    _host.Run(40);
                    var errors = Debug.Messages.Skip(logged).Where(m => m.type == LogType.Exception || m.type == LogType.Error).ToList();
                    // When shown is false the || stops there, so window is never dereferenced
                    // while it may be null.
                    if (!shown || errors.Count > 0 || _windows.IsWindowOpened(type) || window.gameObject.activeSelf)
                    {
                        // Only the first error is reported, with its stack trace.
                        failed.Add(type + ": shown " + shown + " " + string.Join(" | ", errors.Take(1).Select(e => e.ToString() + e.stackTrace)));
                    }
                    // Clears any window that is left, including ones the tested window opened
                    // itself, before the next type is tried.
                    _windows.CloseWindowsInstantly();
                }
            };
            // The menu windows come first, then the map and its windows, then a level and its
            // windows. StartLevel is called while the map is loaded.
            openEach(all.Except(GameWindows).Except(MapWindows));
            OpenMap();
            openEach(MapWindows);
            StartLevel();
            openEach(GameWindows);
            // One assert whose message lists every failure, one per line.
            Assert.True(failed.Count == 0, string.Join("\n", failed));
        }

        // ---- the controller's rules and the branches the windows check ----

        [Fact]
        public void ASecondRequestForAnOpenWindowIsDropped()
        {
            Start();
            var showed = Published<Windows.Events.WindowShowed>(() =>
            {
                _windows.OpenWindow(WindowType.Settings);
                // Two requests in the same frame, and a third after the window is already shown.
                _windows.OpenWindow(WindowType.Settings);
                _host.Run(40);
                _windows.OpenWindow(WindowType.Settings);
                _host.Run(40);
            });
            // Only one show and one instance, so each repeated request was dropped.
            Assert.Single(showed);
            Assert.Single(UnityEngine.Object.FindObjectsOfType<Windows.Settings.SettingsWindow>());
        }

        [Fact]
        public void AWindowOfEqualPriorityGoesOnTopAndTheOneBelowComesBackWhenItCloses()
        {
            Start();
            var settings = Open<Windows.Settings.SettingsWindow>(WindowType.Settings);
            // A window of equal priority hides the one below it. The hidden event names the
            // settings window.
            var hidden = Published<Windows.Events.WindowHidden>(() => Open<Windows.NoInternet.NoInternetWindow>(WindowType.NoInternet));
            Assert.Same(settings, Assert.Single(hidden).Window);
            Assert.False(settings.gameObject.activeSelf);

            var closed = Published<Windows.Events.AllWindowsClosed>(() => Press(Shown<Windows.NoInternet.NoInternetWindow>(), "CloseButtonClick"));
            // No AllWindowsClosed is published while a covered window is still waiting.
            Assert.Empty(closed);
            Assert.True(settings.gameObject.activeSelf);
            // The window comes back initialized, ready to use again.
            Assert.True(settings.IsInitialized);

            closed = Published<Windows.Events.AllWindowsClosed>(() => Press(settings, "CloseButtonClick"));
            Assert.Single(closed);
            Assert.False(_windows.IsAnyWindowOpened());
        }

        // The bank, given priority 10, so the windows opened after it wait below it.
        private Windows.Bank.BankWindow OpenBankAboveLaterWindows()
        {
            // The priority entry is added before the bank opens, so it already applies when the
            // bank is placed.
            _host.Project.Container.Resolve<WindowsView>().WindowsPriority
                .Add(new WindowsView.WindowPriorityData { WindowType = WindowType.Bank, Priority = 10 });
            return Open<Windows.Bank.BankWindow>(WindowType.Bank,
                new Windows.Bank.BankWindowParams(new Payment.TransactionContext(Payment.TransactionReason.Coins)));
        }

        [Fact]
        public void AWindowOfLowerPriorityWaitsHiddenUntilTheTopOneCloses()
        {
            Start();
            var bank = OpenBankAboveLaterWindows();

            _windows.OpenWindow(WindowType.Settings);
            _host.Run(40);
            // In the controller's list of open windows, below the bank.
            var opened = (List<IWindowController>) typeof(WindowsController)
                .GetField("_openedWindows", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_windows);
            var settings = (Windows.Settings.SettingsWindow) opened.First();
            Assert.True(_windows.IsWindowOpened(WindowType.Settings));
            Assert.False(settings.gameObject.activeSelf);
            // Unlike a window that was covered after it was shown, this one waits without having
            // been initialized.
            Assert.False(settings.IsInitialized);
            Assert.True(bank.gameObject.activeSelf);

            Press(bank, "CloseButtonClick");
            Assert.True(settings.gameObject.activeSelf);
            // Closing the bank is what finally shows and initializes the waiting window.
            Assert.True(settings.IsInitialized);
        }

        [Fact]
        public void AThirdWindowOfLowerPriorityAlsoWaitsHiddenBelowTheTopOne()
        {
            Start();
            var bank = OpenBankAboveLaterWindows();
            _windows.OpenWindow(WindowType.Settings);
            _host.Run(40);

            _windows.OpenWindow(WindowType.NoInternet);
            _host.Run(40);

            Assert.True(bank.gameObject.activeSelf);
            // A third window opened below the bank also stays hidden. The only active window is
            // the bank.
            Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<BaseWindow>(), w => w != bank && w.gameObject.activeSelf);
        }

        [Fact]
        public void LoadingAnotherSceneClosesEveryWindowAtOnce()
        {
            Start();
            Open<Windows.Settings.SettingsWindow>(WindowType.Settings);
            Open<Windows.NoInternet.NoInternetWindow>(WindowType.NoInternet);
            var closed = Published<Windows.Events.WindowClosed>(() =>
                _host.Project.Container.Resolve<Scenes.IScenesController>().LoadScene(Scenes.SceneId.Menu));
            Assert.Equal(2, closed.Count);
            Assert.False(_windows.IsAnyWindowOpened());
            // The window objects are gone only after frames have run.
            _host.Run(40);
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<BaseWindow>());
        }

        [Fact]
        public void LoadingAnotherSceneAlsoClosesAnAdWindowThatWaitsUnderAWindowOfHigherPriority()
        {
            Start();
            OpenBankAboveLaterWindows();
            _windows.OpenWindow(WindowType.Ad, new Windows.Ad.AdWindowParams(Ads.AdsContext.Coins));
            _host.Run(40);
            // The ad window counts as open even while it waits under the bank.
            Assert.True(_windows.IsWindowOpened(WindowType.Ad));

            _host.Project.Container.Resolve<Scenes.IScenesController>().LoadScene(Scenes.SceneId.Menu);

            // The scene load also removes a window that is waiting and has never been shown.
            Assert.False(_windows.IsAnyWindowOpened());
        }

        [Fact]
        public void LivesWithTooFewCoinsOpensTheBankAndAskingFriendsAsksForASignIn()
        {
            Start();
            var window = Open<Windows.Lives.LivesWindow>(WindowType.Lives, new Windows.Lives.LivesWindowParams(Windows.Lives.LivesWindowCallReason.LivesButtonClick));
            // A new player's lives window shows the free-lives group.
            Assert.True(window.FreeLivesAvailableGroup.activeSelf);

            // 250 coins are too few for 5 lives at 400: the bank opens over the window for the missing purchase.
            Press(window, "BuyButtonClick");
            var bank = Shown<Windows.Bank.BankWindow>();
            Assert.True(_windows.IsWindowOpened(WindowType.Bank));
            // The lives window is hidden under the bank and shown again once the bank closes.
            Assert.False(window.gameObject.activeSelf);
            Press(bank, "CloseButtonClick");
            Assert.True(window.gameObject.activeSelf);

            // Asking friends needs a social network: not signed in, the sign-in window opens.
            Press(window, "AskButtonClick");
            Assert.True(_windows.IsWindowOpened(WindowType.Auth));
            // The sign-in window opens on top, and the lives window stays open under it.
            Assert.True(_windows.IsWindowOpened(WindowType.Lives));
        }

        [Fact]
        public void LevelStartShowsAWonLevelAndWithoutLivesAsksForLivesInstead()
        {
            Start();
            // Level 0 is recorded as won with three stars before the map opens.
            UserDataHolder.EndBattle(new LevelEndData { IsWin = true, Season = 0, Level = 0, LevelType = LevelType.Normal, Points = 1500, Stars = 3 });
            OpenMap();
            var lives = _host.Project.Container.Resolve<Lives.ILivesController>();
            // Drains lives until none are left, whatever the starting count.
            while (lives.GetLivesCount() > 0)
            {
                lives.DecreaseLives();
            }

            // The player taps level 1, won before: its start window shows the title and the three stars.
            EventPublisher.Publish(new Map.Levels.Events.LevelClicked(0, 0));
            _host.Run(120);
            var window = Shown<Windows.LevelStart.LevelStartWindow>();
            Assert.Equal("LevelStartWindowTitle", window.WindowTitle.Text);
            // All three star objects are active, matching the three stars saved.
            Assert.True(window.Stars.All(s => s.Star.activeSelf));

            // No lives left (and no cross-promo banner cached): the lives window opens instead of the level.
            Press(window, "StartButtonClick");
            // The level does not start, so the scene stays the map.
            Assert.Equal("Map", _host.SceneName);
            Assert.True(_windows.IsWindowOpened(WindowType.Lives));
            Press(Shown<Windows.Lives.LivesWindow>(), "CloseButtonClick");
            // Closing the lives window brings the start window back.
            Assert.True(window.gameObject.activeSelf);
        }

        [Fact]
        public void RestoringPurchasesFromSettingsWaitsOnAStoreThatIsNotThere()
        {
            Start();
            Open<Windows.Settings.SettingsWindow>(WindowType.Settings);
            // The help group is part of the settings window, so it is found once settings is
            // shown.
            var help = Shown<Windows.Settings.HelpGroup>();
            Press(help, "RestoreButtonClick");
            // Frames for the restore request to get a reply. None arrives, so the waiting state is
            // still shown.
            _host.Run(60);
            // Billing is not supported (unpaid stand-in): the restore does not start, the spinner stays and nothing
            // is reported restored.
            Assert.True(help.transform.Find("_spinner").gameObject.activeSelf);
            Assert.False(help.transform.Find("_content").gameObject.activeSelf);
            Assert.False(_windows.IsWindowOpened(WindowType.PurchasesRestored));
        }
    }
}
