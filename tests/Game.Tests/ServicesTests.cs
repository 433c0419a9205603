/*
 * Tests the project-wide services, each starting the game afresh through Start. Start disposes the
 * event subscriptions left by an earlier start, marks the Facebook SDK as not initialized and
 * empties the static recorders of analytics, Facebook, AppMetrica and Play Games calls, then
 * HostFixture.StartAtMenu brings the game to the Menu. Tests that give two starts the same data
 * folder check what one run saves and the next one reads back. Problems and MainEvents read the
 * engine log and the main event tracker after the fact. StartWithUpdateServer points the update
 * check at a local server through an environment variable, waits for the answer and clears the
 * setting again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ApplicationUpdate;
using AppRate;
using Currency;
using Facebook.Unity;
using GooglePlayGames;
using Host;
using Mitaro.TreasureHunters;
using Newtonsoft.Json.Linq;
using Scenes;
using Servers;
using UnityEngine;
using Windows;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The project-wide services, each reached from the start the way the program joins it.
    /// </summary>
    [Collection("Engine")]
    public class ServicesTests
    {
        /// <summary>
        /// Environment variable holding the update server's address; it is set only around a start
        /// and cleared afterwards, so later tests in the process do not reach that server.
        /// </summary>
        private const string UPDATE_SERVER_SETTING = "APPLICATION_UPDATE_SERVER_URL";

        // Starts the game at the Menu; the event subscriptions of an earlier start in this process go with it.
        private static GameHost Start(string data = null)
        {
            // LiveScopes is a private static list on EventSubscriptions, reached by reflection;
            // disposing each scope stops the previous game instance's handlers from reacting to
            // events published in this one.
            var scopes = (IList) typeof(EventSubscriptions).GetField("LiveScopes", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // The ToList copy lets disposal change the live list without breaking the loop;
            // Reverse makes the newest scopes go first.
            foreach (IDisposable scope in scopes.Cast<IDisposable>().Reverse().ToList())
            {
                scope.Dispose();
            }
            // A fresh program: the Facebook SDK is not initialized yet.
            typeof(FB).GetProperty("IsInitialized").SetValue(null, false);
            // The recorders are static and outlive a start, so they are cleared here and each test
            // sees only what its own start sends.
            EventTracker.SentEvents.Clear();
            AppsFlyer.TrackedEvents.Clear();
            FB.LoggedEvents.Clear();
            AppMetrica.ReportedErrors.Clear();
            PlayGamesPlatform.AchievementCalls.Clear();
            return HostFixture.StartAtMenu(data);
        }

        private static List<string> Problems()
        {
            // Collects every logged exception and error together with its stack trace; tests join
            // this list into the assertion message so that a failure shows what went wrong.
            return Debug.Messages.Where(m => m.type == LogType.Exception || m.type == LogType.Error)
                .Select(m => m.message + "\n" + m.stackTrace).ToList();
        }

        private static List<JObject> MainEvents()
        {
            // Each tracked event's value is a JSON object; parsing it lets tests read fields such
            // as "event" and "event_label".
            return EventTracker.SentEvents.Select(e => JObject.Parse(e.Value)).ToList();
        }

        private static GameHost StartWithUpdateServer(UpdateServerStandIn server, string data = null)
        {
            // Set before Start so that the update check made during this start goes to this
            // server's Url.
            Environment.SetEnvironmentVariable(UPDATE_SERVER_SETTING, server.Url);
            try
            {
                GameHost host = Start(data);
                var update = host.Project.Container.Resolve<IApplicationUpdateController>();
                // Waits, bounded by 300, until the server has had a request and the controller has
                // taken its answer; NewVersion is compared against the empty string to tell when
                // the answer has arrived.
                HostFixture.RunUntil(host, () => server.Requests.Count > 0 && update.NewVersion != string.Empty, 300);
                return host;
            }
            finally
            {
                // Cleared in finally, so a failed start does not leave the setting in place for
                // the next test.
                Environment.SetEnvironmentVariable(UPDATE_SERVER_SETTING, null);
            }
        }

        // ---- the jobs ----

        [Fact]
        public void SavedDataIsKeptEncryptedAndReadBackOnTheNextStart()
        {
            string data = HostFixture.NewDataFolder();
            GameHost host = Start(data);
            // A new player starts with 250 coins, the run event's balance_coin, so after adding 50
            // the second start must read 300.
            host.Project.Container.Resolve<ICoinsController>().IncreaseCoinsCount(50);
            UserDataHolder.Options.Music = false;
            UserDataHolder.SaveOptions();

            // Same data folder: this start reads back what the first one saved.
            host = Start(data);

            Assert.Equal(300, host.Project.Container.Resolve<ICoinsController>().GetCoinsCount());
            Assert.False(UserDataHolder.Options.Music);
            Assert.True(UserDataHolder.Options.Sound);
            // The saved strings must not contain the plain field names; this is how the test
            // checks that they are not stored as readable text.
            Assert.DoesNotContain("Coins", PlayerPrefs.GetString("CoinsData27"));
            Assert.DoesNotContain("music", PlayerPrefs.GetString("OptionsData"));
            Assert.True(Problems().Count == 0, string.Join("\n", Problems()));
        }

        [Fact]
        public void MusicPlaysTheScenesClipAndMusicAndSoundFollowTheSettings()
        {
            GameHost host = Start();
            AudioSource music = host.Project.Container.Resolve<Music.MusicView>().audioSource;
            Assert.True(music.isPlaying);
            Assert.Equal("MenuMusic", music.clip.name);
            // Played while sound is still on; any error it logs fails the check at the end.
            Sound.SoundPlayer.Play(Sound.SoundType.ButtonClick);

            // Each event flips its own setting, so these two turn music and sound off; LoadOptions
            // below reads the saved options back to prove they were written.
            EventPublisher.Publish(new Music.Events.SwitchMusicEvent());
            EventPublisher.Publish(new Sound.Events.SwitchSoundRequested());

            Assert.False(music.isPlaying);
            UserDataHolder.LoadOptions();
            Assert.False(UserDataHolder.Options.Music);
            Assert.False(UserDataHolder.Options.Sound);

            // Turns music back on before the Map loads, so the Map's clip must be playing once it
            // arrives.
            EventPublisher.Publish(new Music.Events.SwitchMusicEvent());
            host.Project.Container.Resolve<IScenesController>().LoadScene(SceneId.Map, new Map.MapParams(Map.MapEntryMode.None, SceneId.Menu));
            // The Map scene is shown after its sync, or after three seconds.
            HostFixture.RunUntil(host, () => music.clip.name == "MapMusic", 300);

            Assert.True(music.isPlaying);
            Assert.True(Problems().Count == 0, string.Join("\n", Problems()));
        }

        [Fact]
        public void ThePauseModuleReportsTheAppGoingToTheBackgroundAndBack()
        {
            GameHost host = Start();
            var pause = host.Project.Container.Resolve<Pause.IPauseController>();
            var calls = new List<string>();
            pause.OnApplicationPaused += () => calls.Add("paused");
            pause.OnApplicationUnpaused += () => calls.Add("unpaused");
            // Drops the events sent by the start, so MainEvents afterwards holds only the two
            // caused by pausing and resuming.
            EventTracker.SentEvents.Clear();

            // One frame is run after each change before the order of the callbacks and of the
            // events is checked.
            PlayerLoop.SendApplicationPause(true);
            host.Run(1);
            PlayerLoop.SendApplicationPause(false);
            host.Run(1);

            Assert.Equal(new[] { "paused", "unpaused" }, calls);
            Assert.Equal(new[] { "app deactivate", "app activate" }, MainEvents().Select(e => (string) e["event"]));
        }

        [Fact]
        public void TheMainEventsCarryTheirFieldsAndTheOtherAnalyticsGetTheirs()
        {
            GameHost host = Start();

            // The first main event of a start carries the app version, the device id and the
            // starting balances of 250 coins and 5 attempts.
            JObject run = MainEvents().First();
            Assert.Equal("1.1", (string) run["event_id"]);
            Assert.Equal("1.2.0-45", (string) run["app_version"]);
            Assert.Equal(SystemInfo.deviceUniqueIdentifier, (string) run["idfv_gadid"]);
            Assert.Equal(250, (int) run["balance_coin"]);
            Assert.Equal(5, (int) run["balance_attempts"]);
            Assert.Equal("run", AppsFlyer.TrackedEvents.Single().Key);
            // On the first start, Facebook gets the app activation and a registration whose method
            // is "none".
            Assert.Equal(new[] { "ActivateApp", AppEventName.CompletedRegistration }, FB.LoggedEvents.Select(e => e.Name));
            Assert.Equal("none", FB.LoggedEvents[1].Parameters[AppEventParameterName.RegistrationMethod]);

            // Starting a purchase logs a checkout event to Facebook that carries the item's
            // content id and content type.
            host.Project.Container.Resolve<Payment.IPaymentController>().PurchaseItem(ShopItemType.CoinsPackage1);

            FBLoggedEvent checkout = FB.LoggedEvents.Last();
            Assert.Equal(AppEventName.InitiatedCheckout, checkout.Name);
            Assert.Equal("coins_package_1", checkout.Parameters[AppEventParameterName.ContentID]);
            Assert.Equal("Bank", checkout.Parameters[AppEventParameterName.ContentType].ToString());
        }

        [Fact]
        public void TheUpdateCheckAsksTheUpdateServerAndReportsANewerVersion()
        {
            using (var server = new UpdateServerStandIn("1.3.0"))
            {
                GameHost host = StartWithUpdateServer(server);
                var update = host.Project.Container.Resolve<IApplicationUpdateController>();

                // Exactly one request is made, carrying the platform and the installed version
                // 1.2.0, without the "-45" suffix that app_version has.
                Assert.Equal(new[] { "/checkVersion?platform=Android&version=1.2.0" }, server.Requests);
                Assert.True(update.IsUpdateAvailable);
                Assert.Equal("1.3.0", update.NewVersion);
                Assert.Equal("What is new in 1.3.0", update.ChangesMessage);
                // A newer version also sends the "update label" event.
                Assert.Contains(MainEvents(), e => (string) e["event"] == "update label");
            }
        }

        [Fact]
        public void TheUpdateCheckReportsANewerVersionWrittenWithFewerDigits()
        {
            // "2.0" has two parts against the three of the installed 1.2.0, and it must still
            // count as newer.
            using (var server = new UpdateServerStandIn("2.0"))
            {
                GameHost host = StartWithUpdateServer(server);

                Assert.True(host.Project.Container.Resolve<IApplicationUpdateController>().IsUpdateAvailable);
            }
        }

        [Fact]
        public void DeviceIdsAppInfoAndTheRateAppFlowWork()
        {
            GameHost host = Start();
            var windows = host.Project.Container.Resolve<IWindowsController>();
            bool closed = false;

            // The window's callback sets closed when the window closes.
            windows.OpenWindow(WindowType.RateApp, new Windows.RateApp.RateAppWindowParams(() => closed = true));
            // Frames are run so that the window finishes opening before the click, and so that the
            // click's effects settle before the asserts.
            host.Run(40);
            PlayerInput.Click(HostFixture.Button(UnityEngine.Object.FindObjectOfType<Windows.RateApp.RateAppWindow>(), "RateButtonClick"));
            host.Run(40);

            Assert.Equal(SystemInfo.deviceUniqueIdentifier, Device.DeviceId);
            Assert.Equal(SystemInfo.deviceUniqueIdentifier, Device.AndroidId);
            Assert.Equal("1.2.0", ApplicationInfo.BundleVersion);
            // Rating opens the game's store page and no other address.
            Assert.Equal(new[] { "market://details?id=com.example.game" }, Application.OpenedUrls);
            Assert.True(closed);
            Assert.False(windows.IsWindowOpened(WindowType.RateApp));
            Assert.True(host.Project.Container.Resolve<IAppRateController>().IsUserPressedAppRateButton());
            // The pressed state is saved as JSON under AppRateData, with this field set to true.
            Assert.Contains("IsUserPressedRateButton\":true", PlayerPrefs.GetString("AppRateData"));
        }

        [Fact]
        public void SignInToPlayGamesIsUnavailableAndAchievementsAreNotSent()
        {
            GameHost host = Start();

            host.Project.Container.Resolve<ICoinsController>().DecreaseCoinsCount(100);
            // Spending coins and running 120 frames gives the game time to make any achievement
            // call, and AchievementCalls must still stay empty.
            host.Run(120);

            // The first start tries once: Play Games is not installed, so the sign-in stops there.
            Assert.Equal(new[] { "fail" },
                MainEvents().Where(e => (string) e["event"] == "auto login game services").Select(e => (string) e["event_label"]));
            Assert.False(PlayGamesPlatform.IsActivated);
            Assert.Empty(PlayGamesPlatform.AchievementCalls);
            Assert.DoesNotContain(MainEvents(), e => (string) e["event"] == "init-game_services");
        }

        [Fact]
        public void HistoryGoesWithAnErrorReportAndAvatarCrossPromoAndAdsAnswerWithoutTheirServices()
        {
            GameHost host = Start();
            var container = host.Project.Container;
            // These two calls produce the pause and unpause entries that the history check below
            // expects.
            PlayerLoop.SendApplicationPause(true);
            PlayerLoop.SendApplicationPause(false);

            // The reported error reaches AppMetrica with its message at the start of the key.
            Appmetrica.AppmetricaLogsManager.SendError("Failure", "at Somewhere()");

            KeyValuePair<string, string> report = AppMetrica.ReportedErrors.Single();
            Assert.StartsWith("Failure", report.Key);
            // The history is stored compressed; once decompressed, it lists each entry with its
            // detail in angle brackets, joined by arrows, beginning with the change to the Menu
            // scene.
            string history = StringCompressor.Decompress(container.Resolve<History.IHistoryController>().GetCompressedHistory());
            Assert.Matches("^SceneChanged <Menu> -> PauseApplication <[^>]+> -> UnpauseApplication <[^>]+>$", history);

            var avatars = new List<Avatar.LoadedAvatarData>();
            container.Resolve<Avatar.AvatarController>().OnAvatarLoaded += avatars.Add;
            // The proxy setup sends this address to a port that takes no connections, so the load
            // fails; the loaded event still arrives, with the id and a null texture.
            container.Resolve<Avatar.AvatarController>().LoadAvatar("http://127.0.0.1:9/avatar.png", "42", true);
            bool? watched = null;
            // With no ad available, the callback gets false and the "unityads" event reports
            // "failed".
            container.Resolve<Ads.IAdsController>().ShowAd(Ads.AdsContext.Coins, result => watched = result);
            host.Run(300);

            Assert.Equal("42", avatars.Single().Id);
            Assert.Null(avatars.Single().Texture);
            // No banner has been cached, so the request to show one answers false.
            Assert.False(container.Resolve<CrossPromo.CrossPromoController>().ShowCachedBanner(null, CrossPromo.CrossPromoContext.ExitType));
            Assert.False(watched);
            Assert.False(container.Resolve<Ads.IAdsController>().IsVideoReady());
            Assert.Equal("failed", (string) MainEvents().Last(e => (string) e["event"] == "unityads")["event_label"]);
        }

        [Fact]
        public void PausingDuringTheAceInTheHoleOfferSchedulesAReminder()
        {
            GameHost host = Start();
            AndroidJavaObject.ScheduledNotifications.Clear();
            var offer = host.Project.Container.Resolve<RegularOffers.IRegularOffersController>()
                .GetOfferController<RegularOffers.AceInTheHole.AceInTheHoleOfferController>(RegularOffers.RegularOfferType.AceInTheHole);
            // Season 0 and a start two hours in the past make the offer count as running when the
            // pause is checked.
            offer.Data.SeasonWhenOfferStarted = 0;
            offer.Data.StartDate = DateTime.Now.AddHours(-2);

            // Pausing is what schedules the reminder, which is then read back from the Android
            // notifications recorder.
            PlayerLoop.SendApplicationPause(true);

            KeyValuePair<string, int> reminder = AndroidJavaObject.ScheduledNotifications.Single();
            Assert.Equal(Language.LanguageController.GetText(LangElement.AceInTheHoleOfferNotification), reminder.Key);
            // The delay is in seconds: 64800 is 18 hours, which is twenty hours from the offer's
            // start minus the two already gone; the lower bound leaves ten seconds for time that
            // passes during the test.
            Assert.InRange(reminder.Value, 64790, 64800);
        }

        [Fact]
        public void PausingMoreThanTwentyHoursAfterTheAceInTheHoleOfferStartedSchedulesNoReminder()
        {
            GameHost host = Start();
            AndroidJavaObject.ScheduledNotifications.Clear();
            var offer = host.Project.Container.Resolve<RegularOffers.IRegularOffersController>()
                .GetOfferController<RegularOffers.AceInTheHole.AceInTheHoleOfferController>(RegularOffers.RegularOfferType.AceInTheHole);
            offer.Data.SeasonWhenOfferStarted = 0;
            // The offer started 21 hours ago, which is past the twenty-hour point, so a pause
            // schedules nothing.
            offer.Data.StartDate = DateTime.Now.AddHours(-21);

            PlayerLoop.SendApplicationPause(true);

            Assert.Empty(AndroidJavaObject.ScheduledNotifications);
        }

        // ---- the rules the jobs rest on ----

        [Fact]
        public void CorruptSavedProgressIsReadAsANewPlayer()
        {
            string data = HostFixture.NewDataFolder();
            Start(data);
            // Winning level 0 with 2 stars saves progress that would open level 1 and give 2 stars
            // on the next start.
            UserDataHolder.EndBattle(new LevelEndData { IsWin = true, Season = 0, Level = 0, LevelType = LevelType.Normal, Points = 900, Stars = 2 });
            // Overwrites the saved progress with text that is not progress; the next start must
            // fall back to a new player instead of failing.
            PlayerPrefs.SetString("UserData", "not saved progress");
            PlayerPrefs.Save();

            Start(data);

            Assert.Equal(0, UserDataHolder.GetOpenedLevel().OpenedLevel);
            Assert.Equal(0, UserDataHolder.GetTotalStars());
        }

        [Fact]
        public void SavedListsKeepEachElementsClassAcrossARestart()
        {
            string data = HostFixture.NewDataFolder();
            GameHost host = Start(data);
            // OfferTransactionContext is a subclass of TransactionContext; after the restart, the
            // stored context must come back as that subclass, so the saved list has to keep each
            // element's type.
            host.Project.Container.Resolve<Analytics.TransactionContextsController>()
                .AddContext(new Payment.OfferTransactionContext(Payment.TransactionReason.Offer, 0, Windows.RegularOffers.PopupWindowShowPlace.ButtonClick) { ShopItemType = ShopItemType.CoinsPackage2 });

            host = Start(data);

            Payment.TransactionContext context = host.Project.Container.Resolve<Analytics.TransactionContextsController>().GetContext(ShopItemType.CoinsPackage2);
            Assert.IsType<Payment.OfferTransactionContext>(context);
            Assert.Equal(Payment.TransactionReason.Offer, context.TransactionReason);
        }

        [Fact]
        public void AnUpToDateAppIsCheckedOnceADay()
        {
            string data = HostFixture.NewDataFolder();
            using (var server = new UpdateServerStandIn("1.2.0"))
            {
                // The server reports the installed 1.2.0 as current, so there is no update
                // available and no "update label" event.
                GameHost host = StartWithUpdateServer(server, data);
                Assert.False(host.Project.Container.Resolve<IApplicationUpdateController>().IsUpdateAvailable);
                Assert.DoesNotContain(MainEvents(), e => (string) e["event"] == "update label");

                Environment.SetEnvironmentVariable(UPDATE_SERVER_SETTING, server.Url);
                try
                {
                    // A second start on the same day, with the server set again, must not ask
                    // again: the server keeps its single request and NewVersion is still 1.2.0.
                    host = Start(data);
                    host.Run(120);
                }
                finally
                {
                    Environment.SetEnvironmentVariable(UPDATE_SERVER_SETTING, null);
                }
                Assert.Single(server.Requests);
                Assert.Equal("1.2.0", host.Project.Container.Resolve<IApplicationUpdateController>().NewVersion);
            }
        }

        [Fact]
        public void AnUpdateFromTheStoreIsReportedOnTheNextStart()
        {
            string data = HostFixture.NewDataFolder();
            using (var server = new UpdateServerStandIn("1.3.0"))
            {
                // Opening the market from the map button saves, under AppUpdateData, that the
                // market was opened and the version it was opened from.
                StartWithUpdateServer(server, data).Project.Container.Resolve<IApplicationUpdateController>()
                    .OpenMarket(ApplicationUpdateCallReason.FromMapButton);
            }
            Assert.StartsWith("https://play.google.com/store/apps/details?id=", Application.OpenedUrls.Single());
            // The store installs this version over the one the market was opened from.
            PlayerPrefs.SetString("AppUpdateData", PlayerPrefs.GetString("AppUpdateData").Replace("\"1.2.0\"", "\"1.1.0\""));
            PlayerPrefs.Save();

            // The running 1.2.0 is now newer than the saved 1.1.0, so this start reports the
            // completed update once and clears the market-opened flag.
            Start(data);

            JObject completed = MainEvents().Single(e => (string) e["event"] == "update completed");
            Assert.Equal("levels ended", (string) completed["event_label"]);
            Assert.Equal(110, (int) completed["value6"]);
            Assert.DoesNotContain("IsMarketOpened\":true", PlayerPrefs.GetString("AppUpdateData"));
        }

        [Fact]
        public void AFailedFirstSignInIsNotRetriedAtLaterStartsOrResumes()
        {
            string data = HostFixture.NewDataFolder();
            // The first start makes the single sign-in attempt, which fails.
            Start(data);

            GameHost host = Start(data);
            // Neither a second start on the same data nor a resume from the background tries to
            // sign in again.
            PlayerLoop.SendApplicationPause(true);
            PlayerLoop.SendApplicationPause(false);
            host.Run(5);

            Assert.DoesNotContain(MainEvents(), e => (string) e["event"] == "auto login game services");
        }
    }
}
