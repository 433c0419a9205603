/*
 * Runs the game's economy end to end. Each test starts the whole program through Run, in a fresh
 * data folder and optionally with seeded saved data. It resolves controllers from the program's
 * containers and drives them by publishing events, calling them directly or clicking window
 * buttons. It then pumps frames until asynchronous answers arrive. Published collects every event
 * of one type raised during a block through the static Recorder. Tests that need server answers
 * open a GameServerStandIn scope around their runs, and PaidStore lets the store sell into that
 * server; its handler must be unhooked in a finally. The xUnit collection keeps these tests from
 * running in parallel, since environment variables, PlayerPrefs and static events are shared by
 * the whole process.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Crystals;
using Currency;
using DailyBonus;
using GameStart.Events;
using Host;
using Lives;
using Metaworld;
using Payment;
using Payment.Events;
using Rewards;
using Servers;
using UnityEngine;
using Windows;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>
    /// Coins, crystals, bonuses, lives, the daily bonus, rewards, offers, payments, social networks and the
    /// game's server, each job run from the start through the controllers the program joins.
    /// </summary>
    [Collection("Engine")]
    public class EconomyTests
    {
        /// <summary>One start of the program with its own saved data; seed writes saved data first.</summary>
        private sealed class Run : IDisposable
        {
            /// <summary>
            /// The started program; Project holds the container of program-wide controllers, and
            /// Scene, when a scene is loaded, holds the scene's own container.
            /// </summary>
            public readonly GameHost Host;

            /// <summary>
            /// The data folder and package name are set before the seed runs and before the host
            /// starts, so the seeded data and the started program both belong to this run's folder.
            /// The seeded values are saved to disk before the host starts, so the program reads
            /// them at startup.
            /// </summary>
            public Run(Action seed = null)
            {
                // A new folder for every run, so no run sees another's saved data.
                string data = HostFixture.NewDataFolder();
                Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", data);
                // The package name of the app, which its payment checks send.
                Environment.SetEnvironmentVariable("UNITY_BUNDLE_IDENTIFIER", "com.example.game");
                PlayerLoop.Reset();
                // A null seed starts the program on an empty folder: 250 coins, 5 lives and no
                // saved offers or bonus days, as the tests below read them.
                if (seed != null)
                {
                    seed();
                    // Unity keeps PlayerPrefs writes in memory until Save, and the host must find
                    // them when it starts.
                    PlayerPrefs.Save();
                }
                Host = HostFixture.StartAtMenu(data);
                // Sixty frames let the startup work done in frame updates finish before a test
                // reads starting values such as the 250 coins.
                Host.Run(60);
            }

            /// <summary>
            /// Resolves only from the program-wide container; scene controllers such as the field
            /// or the task controller must be resolved from Host.Scene.Container once the game
            /// scene is up.
            /// </summary>
            public T Get<T>()
            {
                return Host.Project.Container.Resolve<T>();
            }

            /// <summary>Runs frames until done (answers of the servers here come in real time).</summary>
            public bool Until(Func<bool> done, int frames = 3000)
            {
                // The condition is checked before every frame, so a condition that is already true
                // costs no frames. With the default 3000 frames and at least 1 ms of sleep each, a
                // server answer has a few seconds of real time to arrive.
                for (int i = 0; i < frames && !done(); i++)
                {
                    Host.Run(1);
                    Thread.Sleep(1);
                }
                // Checked once more after the last frame, so a condition met on the final frame
                // still counts. A timeout returns false instead of throwing, which is why callers
                // wrap Until in Assert.True.
                return done();
            }

            public void Dispose()
            {
                // Scene is null when no scene object exists, for example before any level has been
                // started.
                if (Host.Scene != null)
                {
                    Object.DestroyImmediate(Host.Scene.gameObject);
                }
                Object.DestroyImmediate(Host.Project.gameObject);
                // Always resets the store to unpaid, even if this run never set it, so a paid
                // store from PaidStore cannot leak into the next test. The purchase handler that
                // PaidStore adds is not removed here; its caller removes it.
                OnePF.OpenIABStandIn.SetPaidForTest(false);
            }
        }

        /// <summary>
        /// The handler joins the static event before the subscription is added, and leaves it only
        /// after the subscription is removed, so no event published in between is missed. The
        /// finally undoes both even when an assert inside body fails. The list holds the events of
        /// type T published while body ran, in the order they were handled.
        /// </summary>
        private static List<T> Published<T>(Action body) where T : class
        {
            var seen = new List<T>();
            Action<T> record = seen.Add;
            Recorder<T>.OnEvent += record;
            EventSubscriptions.Add<Recorder<T>>();
            try
            {
                body();
            }
            finally
            {
                EventSubscriptions.Remove<Recorder<T>>();
                Recorder<T>.OnEvent -= record;
            }
            return seen;
        }

        /// <summary>
        /// Subscriptions are made by type, not by instance, so the handler forwards to a static
        /// event that Published hooks and unhooks. Each T gets its own static event, because every
        /// closed generic type has its own statics.
        /// </summary>
        public class Recorder<T> : IEventHandler<T> where T : class
        {
            public static event Action<T> OnEvent;

            public void Handle(T eventMessage)
            {
                OnEvent?.Invoke(eventMessage);
            }
        }

        /// <summary>
        /// Each call is one first win; the crystals test shows one crystal per call (12 calls give
        /// 12). The first argument, the season, is always 0 here.
        /// </summary>
        private static void WinMetaworldV2Level(int level)
        {
            // As TaskController does after a first win on a MetaworldV2 level.
            EventPublisher.Publish(new global::Game.Task.Events.UserWonLevel(0, level, LevelType.MetaworldV2, new EndBattleResult { IsFirstWin = true }));
        }

        /// <summary>Wins every level of the first seasons and the paywalls before the last, as the player does.</summary>
        private static void WinSeasons(int seasons)
        {
            // WinSeasons(2) writes 20 three-star wins for levels 0 to 19 of seasons 0 and 1, and a
            // won paywall at level 20 for season 0 only, so season 1's paywall is left unwon.
            // WinSeasons(1) writes no paywall at all. The results go straight into UserDataHolder
            // and publish no win events.
            for (int season = 0; season < seasons; season++)
            {
                for (int level = 0; level < 20; level++)
                {
                    UserDataHolder.EndBattle(new LevelEndData { IsWin = true, Season = season, Level = level, LevelType = LevelType.Normal, Stars = 3, Points = 1000 });
                }
                if (season < seasons - 1)
                {
                    UserDataHolder.EndBattle(new LevelEndData { IsWin = true, Season = season, Level = 20, LevelType = LevelType.PayWall, Stars = 3, Points = 1000 });
                }
            }
        }

        private static Action<OnePF.Purchase> PaidStore(GameServerStandIn server)
        {
            // The store's record of each sale, which the payment check server reads.
            Action<OnePF.Purchase> storeRecord = p => server.AddStorePurchase(p.Sku, p.Token);
            OpenIABEventManager.purchaseSucceededEvent += storeRecord;
            OnePF.OpenIABStandIn.SetPaidForTest(true);
            return storeRecord;
        }

        // Jobs

        [Fact]
        public void CrystalsAreEarnedAndSpentOnCoinsAndSpendingMoreThanTheBalanceIsRefused()
        {
            // No seed, so the balance starts at 250 coins and no crystals.
            using (var run = new Run())
            {
                var crystals = run.Get<ICrystalsController>();
                var coins = run.Get<ICoinsController>();
                var shop = run.Get<MetaworldShopController>();
                for (int level = 0; level < 12; level++)
                {
                    WinMetaworldV2Level(level);
                }
                Assert.Equal(12, crystals.GetCrystalsCount());
                Assert.Equal(250, coins.GetCoinsCount());

                // Product3 takes all 12 crystals and adds 4000 coins: 250 + 4000 = 4250.
                shop.Buy(MetaworldShopType.Product3);
                Assert.Equal(0, crystals.GetCrystalsCount());
                Assert.Equal(4250, coins.GetCoinsCount());

                // With 0 crystals the buy is refused: no crystals are spent, no cross-lines bonus
                // is given, and after the frames the message window is open.
                shop.Buy(MetaworldShopType.Product1);
                run.Host.Run(60);
                Assert.Equal(0, crystals.GetCrystalsCount());
                Assert.Equal(0, run.Get<global::Bonuses.IBonusesController>().GetBonusCount(BonusType.CrossLines));
                Assert.True(run.Get<IWindowsController>().IsWindowOpened(WindowType.MetaworldV2Message));
            }
        }

        [Fact]
        public void BonusesAreUsedOnTheFieldBoughtWhenNoneAreLeftAndABuyBeyondTheCoinsOpensTheBank()
        {
            // Seeds 2000 coins; the buys below are worked from this balance.
            using (var run = new Run(() =>
            {
                var saved = new PlayerPrefsDataHolder<global::Coins.CoinsData>();
                saved.Data.IsDataTransferred = true;
                saved.Data.Coins = 2000;
                saved.WriteData();
            }))
            {
                var coins = run.Get<ICoinsController>();
                var bonuses = run.Get<global::Bonuses.IBonusesController>();
                var windows = run.Get<IWindowsController>();
                EventPublisher.Publish(new GameStartRequired(new GameParams(0, 0, LevelType.Normal, LevelStartCallType.FromMap)));
                // The scene change is asynchronous, so the test waits up to 300 frames for it and
                // then runs 60 more before it resolves controllers from the new scene's container.
                Assert.True(run.Until(() => run.Host.SceneName == "Game", 300));
                run.Host.Run(60);
                var gameBonuses = run.Host.Scene.Container.Resolve<global::Game.Bonuses.IGameBonusesController>();
                var field = run.Host.Scene.Container.Resolve<global::Game.Field.IFieldModel>();
                // The player starts with one single bonus; the first of the two taps below uses
                // it.
                Assert.Equal(1, bonuses.GetBonusCount(BonusType.Single));

                // The player picks the single bonus and taps a tile: the one bonus is used, then the next tap has
                // none left and the buy window opens, where the player buys three for 1500 coins and the use goes on.
                int used = 0;
                // Tap 1 spends the one bonus (used = 1). Tap 2 finds none left and opens the buy
                // window instead of calling back.
                for (int i = 0; i < 2; i++)
                {
                    gameBonuses.SelectBonus(BonusType.Single);
                    gameBonuses.UseBonusOnItem(field.GetAllMainItems<BaseItem>(ItemType.Tile).First(), () => used++, global::Windows.BuyBonus.UseBonusCallReason.Default);
                    run.Host.Run(60);
                }
                Assert.True(windows.IsWindowOpened(WindowType.BuyBonus));
                // Buying the first package takes 1500 of the 2000 coins, leaving 500. It gives
                // three bonuses; the pending use takes one (used = 2, 2 left).
                PlayerInput.Click(HostFixture.Button(Object.FindObjectsOfType<global::Windows.BuyBonus.BuyBonusWindow>().Last(), "BuyFirstPackageButtonClick"));
                Assert.True(run.Until(() => used == 2, 300));
                Assert.Equal(500, coins.GetCoinsCount());
                Assert.Equal(2, bonuses.GetBonusCount(BonusType.Single));

                // Three packs later no coins are enough for another: the bank opens instead.
                for (int i = 0; i < 3; i++)
                {
                    gameBonuses.SelectBonus(BonusType.Single);
                    gameBonuses.UseBonusOnItem(field.GetAllMainItems<BaseItem>(ItemType.Tile).First(), () => used++, global::Windows.BuyBonus.UseBonusCallReason.Default);
                    run.Host.Run(60);
                }
                // With 500 coins the 1500-coin package is out of reach, so the click opens the
                // bank. The coins stay at 500, used stays at 4 and no bonuses are added.
                PlayerInput.Click(HostFixture.Button(Object.FindObjectsOfType<global::Windows.BuyBonus.BuyBonusWindow>().Last(), "BuyFirstPackageButtonClick"));
                run.Host.Run(60);
                Assert.Equal(4, used);
                Assert.Equal(500, coins.GetCoinsCount());
                Assert.Equal(0, bonuses.GetBonusCount(BonusType.Single));
                Assert.True(windows.IsWindowOpened(WindowType.Bank));
            }
        }

        [Fact]
        public void DailyBonusGivesTheRewardOfTheDayInTheCount()
        {
            // Day 3 was last rewarded yesterday, so today's reward is due and the count goes on
            // from day 3.
            using (var run = new Run(() =>
            {
                var saved = new DailyBonusDataHolder();
                saved.Data.IsTransferredFromUserDataHolder = true;
                saved.Data.CurrentDailyBonusDay = 3;
                saved.Data.LastDailyBonusRewardDate = DateTime.Now.AddDays(-1);
                saved.WriteData();
            }))
            {
                var dailyBonus = run.Get<IDailyBonusController>();
                var lottery = run.Get<global::Windows.ScratchLottery.ScratchLotteryController>();
                int tickets = lottery.GetData().Tickets;
                Assert.True(dailyBonus.IsDailyBonusAvailable());
                Assert.Equal(3, dailyBonus.GetCurrentDay());

                // As the daily bonus window's Get button does.
                DailyBonusRewardData reward = dailyBonus.GetRewardForCurrentDay();
                dailyBonus.ConsumeReward(reward);
                dailyBonus.IncreaseAndWriteDayAndDate();

                Assert.Equal(RewardType.ScratchLotteryTicket, reward.Type);
                Assert.Equal(tickets + 1, lottery.GetData().Tickets);
                Assert.Equal(4, dailyBonus.GetCurrentDay());
                Assert.False(dailyBonus.IsDailyBonusAvailable());
            }
        }

        [Fact]
        public void LivesAreLostOnADefeatAndKeptOnAWin()
        {
            using (var run = new Run())
            {
                var lives = run.Get<ILivesController>();
                // A new player starts with the full five lives.
                Assert.Equal(5, lives.GetLivesCount());

                // The level takes a life when it starts; the defeat keeps it taken.
                PlayLevel(run, 0).LoseGame(global::Windows.LevelDefeat.LevelLoseContext.EndMoves);
                run.Host.Run(60);
                Assert.Equal(4, lives.GetLivesCount());
                // The refill timer has just started a 30-minute wait: 1800 seconds, minus up to 10
                // seconds for the frames run since.
                Assert.InRange(lives.GetTimer(), 1790, 1800);

                // A win gives the life of the level back.
                PlayLevel(run, 0).WinGame();
                // A life is taken at the start (4 → 3) and returned by the win (3 → 4), so the
                // count is unchanged.
                run.Host.Run(60);
                Assert.Equal(4, lives.GetLivesCount());
            }
        }

        /// <summary>Starts a level as the level start window does and gives its task controller.</summary>
        private static global::Game.Task.ITaskController PlayLevel(Run run, int level)
        {
            // One frame is run before the start request, so the previous frame's work (such as a
            // just-closed level) is done before the request.
            run.Host.Run(1);
            EventPublisher.Publish(new GameStartRequired(new GameParams(0, level, LevelType.Normal, LevelStartCallType.FromMap)));
            // A level started after another waits for both the scene name and the scene object,
            // since the name alone may already read "Game" from the previous level.
            Assert.True(run.Until(() => run.Host.SceneName == "Game" && run.Host.Scene != null, 300));
            run.Host.Run(30);
            return run.Host.Scene.Container.Resolve<global::Game.Task.ITaskController>();
        }

        [Fact]
        public void LivesRefillWithTimeAlsoWhileTheGameIsClosed()
        {
            using (var run = new Run(() =>
            {
                // Two lives, with the next one due 31 minutes ago, written in the controller's own
                // time format with the invariant culture so the program can read it back.
                var saved = new PlayerPrefsDataHolder<LivesData>();
                saved.Data.Lives = 2;
                saved.Data.NextLifeTime = DateTime.UtcNow.AddMinutes(-31).ToString(LivesController.TIME_FORMAT, CultureInfo.InvariantCulture);
                saved.WriteData();
            }))
            {
                var lives = run.Get<ILivesController>();
                // Time passes while the game is closed. The life due 31 minutes ago makes 3, and
                // the next one, due 30 minutes after that (1 minute ago), makes 4. The one after
                // is about 29 minutes away, 1740 seconds, which the ranges below allow for.
                Assert.Equal(4, lives.GetLivesCount());
                Assert.InRange(lives.GetTimer(), 1700, 1740);
                // Only one life is missing, so the time until full lives equals the time until the
                // next life.
                Assert.InRange(lives.GetSecondsUntilFullLives(), 1700, 1740);
            }
        }

        [Fact]
        public void UnlimitedLivesFromARewardAreNotSpentWhileThePeriodRuns()
        {
            using (var run = new Run())
            {
                var lives = run.Get<ILivesController>();
                // A reward of 2 unlimited lives gives a period of 2 hours, 7200 seconds, which the
                // timer range below checks.
                run.Get<IRewardsController>().ConsumeRewards(new Dictionary<RewardType, int> { { RewardType.UnlimitedLives, 2 } });

                Assert.True(lives.IsUnlimitedLives());
                Assert.InRange(lives.GetTimer(), 7190, 7200);
                // Published without running frames; the level start is handled at once and, while
                // the period runs, takes no life.
                EventPublisher.Publish(new GameStartRequired(new GameParams(0, 0, LevelType.Normal, LevelStartCallType.FromMap)));
                Assert.Equal(5, lives.GetLivesCount());
            }
        }

        [Fact]
        public void RewardsFromAFirstSignInAreCreditedAndShownOneAfterAnother()
        {
            using (var run = new Run())
            {
                var coins = run.Get<ICoinsController>();
                // The first sign-in reward is credited as soon as the event is handled: the 1000
                // coins are counted before any frame runs.
                EventPublisher.Publish(new Social.Events.UserLoggedFirstTime());
                WinMetaworldV2Level(0);
                Assert.Equal(1250, coins.GetCoinsCount());
                var queue = run.Get<PlayerPrefsDataHolder<RewardsData>>().Data.RewardsQueue;

                run.Host.Run(30);
                // After 30 frames one queued reward is left, the crystal from the win, and it
                // leaves the queue within 400 more frames as it is shown.
                Assert.Equal(RewardType.Crystals, Assert.Single(queue).RewardType);
                Assert.True(run.Until(() => queue.Count == 0, 400));
            }
        }

        [Fact]
        public void APurchaseFailsUnpaidAndSucceedsWhenPaidAfterThePaymentCheck()
        {
            // One server scope covers both runs, so its request list shows what each run sent.
            using (var server = new GameServerStandIn().Use())
            {
                using (var run = new Run())
                {
                    var coins = run.Get<ICoinsController>();
                    var succeeded = Published<ItemPurchaseSucceded>(() =>
                    {
                        // The store is unpaid here, so the purchase fails before any payment
                        // check: no success event, no coins and no request to the server.
                        run.Get<IPaymentController>().PurchaseItem(ShopItemType.CoinsPackage1);
                        run.Host.Run(60);
                    });
                    Assert.Empty(succeeded);
                    Assert.Equal(250, coins.GetCoinsCount());
                    Assert.Empty(server.Requests);
                }

                // Hooked before the second run starts, so the store's record exists by the time
                // the check request reaches the server.
                Action<OnePF.Purchase> storeRecord = PaidStore(server);
                try
                {
                    using (var run = new Run())
                    {
                        var coins = run.Get<ICoinsController>();
                        var succeeded = Published<ItemPurchaseSucceded>(() =>
                        {
                            run.Get<IPaymentController>().PurchaseItem(ShopItemType.CoinsPackage1);
                            // Waits for any change from 250; the assert that follows then checks
                            // the exact amount.
                            Assert.True(run.Until(() => coins.GetCoinsCount() != 250));
                        });
                        // Coins package 1 adds 1000 coins: 250 + 1000.
                        Assert.Equal(1250, coins.GetCoinsCount());
                        PurchaseData purchase = Assert.Single(succeeded).PurchaseData;
                        Assert.Equal(PaymentCheckResultCode.Success, purchase.CheckResult.GetCode());
                        // The check request names the item's SKU, and the server answers Success
                        // because the store has a record of the sale.
                        Assert.Contains("mobile/purchases coins_package_1", server.Requests);
                    }
                }
                finally
                {
                    OpenIABEventManager.purchaseSucceededEvent -= storeRecord;
                }
            }
        }

        [Fact]
        public void PlayerProgressSyncsWithTheServerKeepingTheBestOfBoth()
        {
            using (var server = new GameServerStandIn().Use())
            using (var run = new Run())
            {
                // Another device of the player won level 1 and scored more on level 0.
                server.SetLevel("fb-7", 0, 0, 900, 3, 1);
                server.SetLevel("fb-7", 0, 1, 400, 1, 1);
                // Two local wins of level 0, each with 500 points and 2 stars, so the local win
                // count is 2.
                UserDataHolder.EndBattle(new LevelEndData { IsWin = true, Season = 0, Level = 0, LevelType = LevelType.Normal, Stars = 2, Points = 500 });
                UserDataHolder.EndBattle(new LevelEndData { IsWin = true, Season = 0, Level = 0, LevelType = LevelType.Normal, Stars = 2, Points = 500 });

                // As SocialController.RefreshData does after a sign-in.
                var request = new AuthRequestData { Id = "fb-7", type = Social.SocialNetworkType.Facebook, AccessToken = "token-7" };
                ServerDataModel.SyncResponse answer = null;
                run.Get<ServerController>().Sync(request, response => answer = response);
                Assert.True(run.Until(() => answer != null));
                // The answer is applied to local data. The merge keeps the higher score (900 over
                // 500), the local win count (2 over the server's 1), and adds level 1, which only
                // the server had.
                UserDataHolder.ChangeLocalData(answer);

                Assert.Equal(900, UserDataHolder.GetScoreForLevel(0, 0, LevelType.Normal));
                Assert.Equal(2, UserDataHolder.GetLevel<PlayerData.Level>(0, 0, LevelType.Normal).Win);
                Assert.Equal(400, UserDataHolder.GetScoreForLevel(0, 1, LevelType.Normal));
                // The server takes the merged record back: score 900, the server's 3 stars and the
                // local win count of 2.
                Assert.Equal(new[] { 900, 3, 2 }, server.GetPlayer("fb-7").Levels[0][0]);
                Assert.Equal(new[] { "authentication/start", "player/sync" }, server.Requests);
            }
        }

        [Fact]
        public void TheAceInTheHoleOfferStartsAfterThePaywallRunsFifteenMinutesAndEndsWhenBought()
        {
            using (var server = new GameServerStandIn().Use())
            {
                Action<OnePF.Purchase> storeRecord = PaidStore(server);
                try
                {
                    using (var run = new Run())
                    {
                        var offer = run.Get<RegularOffers.IRegularOffersController>()
                            .GetOfferController<RegularOffers.AceInTheHole.AceInTheHoleOfferController>(RegularOffers.RegularOfferType.AceInTheHole);
                        // Two seasons with season 0's paywall won; winning alone does not start
                        // the offer.
                        WinSeasons(2);
                        Assert.False(offer.IsOfferAvailable());

                        // As the paywall window does when it closes.
                        offer.TryToStartOffer(RegularOffers.AceInTheHole.AceInTheHoleStartType.AfterClosingPaywallWindow);
                        Assert.True(offer.IsOfferAvailable());
                        // The offer lasts 15 minutes from its start: about 900 seconds remain,
                        // with a 10-second margin for the steps run since.
                        Assert.InRange((offer.Data.StartDate.AddMinutes(15) - DateTime.Now).TotalSeconds, 890, 900);

                        run.Get<IPaymentController>().PurchaseItem(ShopItemType.OfferAceInTheHole);
                        // IsOfferPurchased is passed as the condition, so the offer is read again
                        // on every frame until the purchase goes through.
                        Assert.True(run.Until(offer.IsOfferPurchased));
                        Assert.False(offer.IsOfferAvailable());
                        Assert.Equal(1, offer.Data.MapsCount);
                    }
                }
                finally
                {
                    OpenIABEventManager.purchaseSucceededEvent -= storeRecord;
                }
            }
        }

        [Fact]
        public void TheNewSeasonOfferStartsOnTheFirstWinOfASeasonAndEndsWhenBought()
        {
            using (var server = new GameServerStandIn().Use())
            {
                Action<OnePF.Purchase> storeRecord = PaidStore(server);
                try
                {
                    using (var run = new Run())
                    {
                        var offers = run.Get<TemporalOffers.ITemporalOffersController>();
                        var lives = run.Get<ILivesController>();
                        Assert.False(offers.IsOfferAvailable(TemporalOffers.TemporalOfferType.NewSeasonOffer));

                        // Season 0's 20 levels only, with no paywall, since WinSeasons(1) writes
                        // none.
                        WinSeasons(1);
                        // The event carries the end-battle result of the first win in season 1,
                        // and that win starts the new-season offer.
                        EventPublisher.Publish(new global::Game.Task.Events.UserWonLevel(1, 0, LevelType.Normal, UserDataHolder.EndBattle(
                            new LevelEndData { IsWin = true, Season = 1, Level = 0, LevelType = LevelType.Normal, Stars = 1, Points = 100 })));
                        Assert.True(offers.IsOfferAvailable(TemporalOffers.TemporalOfferType.NewSeasonOffer));
                        // The new-season offer runs for 24 hours; the range allows for the time
                        // spent since it started.
                        Assert.InRange(offers.GetTimeUntilEnd(TemporalOffers.TemporalOfferType.NewSeasonOffer).TotalHours, 23.9, 24);

                        run.Get<IPaymentController>().PurchaseItem(ShopItemType.NewSeasonOffer);
                        Assert.True(run.Until(() => !offers.IsOfferAvailable(TemporalOffers.TemporalOfferType.NewSeasonOffer)));
                        // The offer adds 5000 coins to the starting 250 and turns on unlimited
                        // lives.
                        Assert.Equal(5250, run.Get<ICoinsController>().GetCoinsCount());
                        Assert.True(lives.IsUnlimitedLives());
                    }
                }
                finally
                {
                    OpenIABEventManager.purchaseSucceededEvent -= storeRecord;
                }
            }
        }

        [Fact]
        public void SignInThroughEachNetworkEndsInTheGamesHandlingOfTheUnavailableSignIn()
        {
            using (var run = new Run())
            {
                var social = run.Get<Social.ISocialController>();
                var answers = new List<Social.LoginResponse>();
                var failures = Published<Social.Events.AuthFailed>(() =>
                {
                    // No test user is set for any network here, so every sign-in is expected to
                    // end unavailable.
                    foreach (var network in new[] { Social.SocialNetworkType.VK, Social.SocialNetworkType.OK, Social.SocialNetworkType.Facebook })
                    {
                        int before = answers.Count;
                        social.Login(network, answers.Add);
                        // Five frames give the sign-in time to open a web page, if it opens one.
                        run.Host.Run(5);
                        var webView = Object.FindObjectOfType<WebViewObject>();
                        if (webView != null)
                        {
                            // OK signs in on its web page, which the player closes.
                            webView.CancelCallback();
                        }
                        // Each network gets up to 600 frames to answer; the message names the
                        // network that gave no answer.
                        Assert.True(run.Until(() => answers.Count > before, 600), network + " gave no answer");
                    }
                });

                // Each of the three sign-ins gave an answer without access and published a failure
                // event, and the player is left signed out.
                Assert.All(answers, answer => Assert.NotEqual((int) Social.ResponseCodes.AccessGranted, answer.Code));
                Assert.Equal(3, failures.Count);
                Assert.False(social.IsLogined());
            }
        }

        /// <summary>Ann plays on Facebook with her friend Bob, who plays too, and Cid, who does not.</summary>
        private static Run SignedInOnFacebook(GameServerStandIn server)
        {
            // The first user is friends with the second and third. The third has no token, so only
            // the second counts as a friend who plays; the third is only invitable.
            server.AddFacebookUser("fb-1", "Ann", "token-1", "fb-2", "fb-3");
            server.AddFacebookUser("fb-2", "Bob", "token-2", "fb-1");
            server.AddFacebookUser("fb-3", "Cid", null, "fb-1");
            // Signs the device in as the first user by that user's token. Tests that call this
            // reset the user in a finally.
            Facebook.Unity.FB.SetUserForTest("token-1");
            var run = new Run();
            Social.LoginResponse answer = null;
            run.Get<Social.ISocialController>().Login(Social.SocialNetworkType.Facebook, response => answer = response);
            // Waits for the sign-in answer and requires access to be granted. The returned run is
            // started and signed in, and the caller disposes it.
            Assert.True(run.Until(() => answer != null));
            Assert.Equal((int) Social.ResponseCodes.AccessGranted, answer.Code);
            return run;
        }

        [Fact]
        public void AFacebookSignInSyncsProgressAndFriendsAndRewardsTheFirstSignIn()
        {
            using (var server = new GameServerStandIn().Use())
            {
                server.SetLevel("fb-1", 0, 0, 900, 3, 1);
                server.GetPlayer("fb-1").LifeRequests.Add("fb-2");
                try
                {
                    using (var run = SignedInOnFacebook(server))
                    {
                        var social = run.Get<Social.ISocialController>();
                        Assert.True(social.IsLogined());
                        // Friends who play come back as app friends and the others as invitable
                        // friends.
                        Assert.Equal("fb-2", Assert.Single(social.GetAppFriends()).Uid);
                        Assert.Equal("fb-3", Assert.Single(social.GetInvitableFriends()).Uid);
                        // The lives request that the server held for this player is loaded when
                        // the player signs in.
                        Assert.Equal(new[] { "fb-2" }, social.Requests[PostMessageType.Lives]);
                        Assert.Equal(900, UserDataHolder.GetScoreForLevel(0, 0, LevelType.Normal));
                        // The first sign-in reward adds 1000 coins to the starting 250.
                        Assert.Equal(1250, run.Get<ICoinsController>().GetCoinsCount());
                        // The sign-in also writes the friends who play to the server.
                        Assert.Equal(new List<string> { "fb-2" }, server.GetPlayer("fb-1").Friends);
                    }
                }
                finally
                {
                    Facebook.Unity.FB.SetUserForTest(null);
                }
            }
        }

        [Fact]
        public void FriendsAskForLivesSendThemAndInvitesAndWallPostsGoOut()
        {
            using (var server = new GameServerStandIn().Use())
            {
                server.GetPlayer("fb-1").LifeRequests.Add("fb-2");
                server.GetPlayer("fb-1").LivesSent.Add("fb-2");
                try
                {
                    using (var run = SignedInOnFacebook(server))
                    {
                        var social = run.Get<Social.ISocialController>();
                        var lives = run.Get<ILivesController>();
                        var accepted = new List<bool>();
                        social.OnMessageAccepted += (data, type, isRequest, success) => accepted.Add(success);
                        // Starting a level takes a life (5 → 4), so accepting the sent life has
                        // room to raise the count.
                        EventPublisher.Publish(new GameStartRequired(new GameParams(0, 0, LevelType.Normal, LevelStartCallType.FromMap)));
                        Assert.Equal(4, lives.GetLivesCount());

                        // The life Bob sent, then the one he asked for, as the mail window takes them.
                        social.AcceptPost(new Social.InviteData("life", "https://example.test") { UserIds = new[] { "fb-2" } }, PostMessageType.Lives, false);
                        Assert.True(run.Until(() => accepted.Count == 1));
                        social.AcceptPost(new Social.InviteData("life", "https://example.test") { UserIds = new[] { "fb-2" } }, PostMessageType.Lives, true);
                        Assert.True(run.Until(() => accepted.Count == 2));
                        Assert.Equal(new[] { true, true }, accepted);
                        // The accepted gift raises the lives 4 → 5. Answering the request sends a
                        // life back to the friend and clears the request on the server.
                        Assert.Equal(5, lives.GetLivesCount());
                        Assert.Contains("fb-1", server.GetPlayer("fb-2").LivesSent);
                        Assert.Empty(server.GetPlayer("fb-1").LifeRequests);

                        bool? asked = null, invited = null, posted = null;
                        social.OnSendMessageWithAppRequestFinished += (data, type, success) => asked = success;
                        social.OnInviteFinished += (success, data) => invited = success;
                        social.OnPostFinished += (success, data) => posted = success;
                        social.SendPostMessageWithAppRequest(new Social.InviteData("a life?", "https://example.test") { UserIds = new[] { "fb-2" } }, PostMessageType.Lives);
                        social.Invite(new Social.InviteData("join", "https://example.test") { UserIds = new[] { "fb-3" } });
                        social.PostWallNoCallback(new Social.PostWallData("level won", "title", "https://example.test/game", "https://example.test/win.png"));
                        // Asking, inviting and posting all run at once; the test waits until all
                        // three callbacks have reported.
                        Assert.True(run.Until(() => asked != null && invited != null && posted != null));

                        Assert.True(asked.Value && invited.Value && posted.Value);
                        // Asking for a life adds this player to the friend's requests on the
                        // server and records the friend locally, so the friend is not asked twice.
                        Assert.Contains("fb-1", server.GetPlayer("fb-2").LifeRequests);
                        Assert.Contains("fb-2", social.AlreadyRequestedLives);
                        // The app requests sent through Facebook, in the order they were sent; the
                        // invite to the friend who does not play comes last.
                        Assert.Equal(new[] { new[] { "fb-2" }, new[] { "fb-2" }, new[] { "fb-3" } }, Facebook.Unity.FB.AppRequests);
                    }
                }
                finally
                {
                    Facebook.Unity.FB.SetUserForTest(null);
                }
            }
        }

        // Rules and error paths the jobs rest on

        [Fact]
        public void DailyBonusAfterAMissedDayStartsTheCountAgain()
        {
            // The last reward was two days ago, so a day was missed.
            using (var run = new Run(() =>
            {
                var saved = new DailyBonusDataHolder();
                saved.Data.IsTransferredFromUserDataHolder = true;
                saved.Data.CurrentDailyBonusDay = 5;
                saved.Data.LastDailyBonusRewardDate = DateTime.Now.AddDays(-2);
                saved.WriteData();
            }))
            {
                var dailyBonus = run.Get<IDailyBonusController>();
                Assert.True(dailyBonus.IsDailyBonusAvailable());
                // A missed day restarts the count at day 0, whose reward is 10 coins, whatever day
                // had been reached before.
                Assert.Equal(0, dailyBonus.GetCurrentDay());
                Assert.Equal(new DailyBonusRewardData(RewardType.Coins, 10), dailyBonus.GetRewardForCurrentDay());
            }
        }

        [Fact]
        public void APurchaseFailsWhenThePaymentCheckServerCannotBeReached()
        {
            using (var server = new GameServerStandIn().Use())
            {
                Action<OnePF.Purchase> storeRecord = PaidStore(server);
                // The server scope is closed at once, so the payment check has no server to reach
                // even though the store reports the sale as paid.
                server.Dispose();
                try
                {
                    using (var run = new Run())
                    {
                        var payment = run.Get<IPaymentController>();
                        bool? finished = null;
                        payment.OnPurchaseFinished += success => finished = success;
                        payment.PurchaseItem(ShopItemType.CoinsPackage2);
                        Assert.True(run.Until(() => finished != null));

                        // The purchase finishes unsuccessfully and no coins are added.
                        Assert.False(finished);
                        Assert.Equal(250, run.Get<ICoinsController>().GetCoinsCount());
                        // Thirty frames let the failure window open.
                        run.Host.Run(30);
                        Assert.True(run.Get<IWindowsController>().IsWindowOpened(WindowType.PurchaseFailed));
                    }
                }
                finally
                {
                    OpenIABEventManager.purchaseSucceededEvent -= storeRecord;
                }
            }
        }

        [Fact]
        public void AnExpiredServerSessionIsRenewedOnceAndARefusedSignInSyncsNothing()
        {
            using (var server = new GameServerStandIn().Use())
            using (var run = new Run())
            {
                var serverController = run.Get<ServerController>();
                var request = new AuthRequestData { Id = "vk-3", type = Social.SocialNetworkType.VK, AccessToken = "token-3" };
                ServerDataModel.SyncResponse answer = null;
                serverController.Sync(request, response => answer = response);
                Assert.True(run.Until(() => answer != null));

                // Changing the session on the server makes the client's session out of date.
                server.GetPlayer("vk-3").Session = 1;
                answer = null;
                serverController.Sync(request, response => answer = response);
                Assert.True(run.Until(() => answer != null));
                Assert.True(answer.success);
                // The out-of-date sync is refused, so the client starts a new session and syncs
                // again: one renewal, after which the second sync succeeds.
                Assert.Equal(new[] { "authentication/start", "player/sync", "player/sync", "authentication/start", "player/sync" }, server.Requests);

                bool called = false;
                server.GetPlayer("vk-3").Session = 1;
                // An empty token cannot start a new session, so the callback is called with a null
                // answer and nothing is synced.
                request.AccessToken = string.Empty;
                serverController.Sync(request, response => { called = true; answer = response; });
                Assert.True(run.Until(() => called));
                Assert.Null(answer);
            }
        }

        [Fact]
        public void TheAceInTheHoleOfferIsOverAfterFifteenMinutesAndStartsAgainOnlyAfterTwentyHours()
        {
            // Writes an offer start 16 minutes plus hoursAgo hours before now, so the 15-minute
            // offer is already over.
            Action<int> seedStart = hoursAgo =>
            {
                var saved = new RegularOffers.DataHolder();
                ((RegularOffers.AceInTheHole.AceInTheHoleOfferData) saved.Data.OffersData[RegularOffers.RegularOfferType.AceInTheHole]).StartDate =
                    DateTime.Now.AddMinutes(-16).AddHours(-hoursAgo);
                saved.WriteData();
            };
            // Started 16 minutes ago: the offer is over, and a new start attempt is refused since
            // 20 hours have not passed.
            using (var run = new Run(() => seedStart(0)))
            {
                var offer = run.Get<RegularOffers.IRegularOffersController>()
                    .GetOfferController<RegularOffers.AceInTheHole.AceInTheHoleOfferController>(RegularOffers.RegularOfferType.AceInTheHole);
                WinSeasons(2);
                Assert.False(offer.IsOfferAvailable());
                offer.TryToStartOffer(RegularOffers.AceInTheHole.AceInTheHoleStartType.AfterClosingPaywallWindow);
                Assert.False(offer.IsOfferAvailable());
            }
            // Started 20 hours and 16 minutes ago: more than 20 hours have passed, so the start
            // attempt succeeds.
            using (var run = new Run(() => seedStart(20)))
            {
                var offer = run.Get<RegularOffers.IRegularOffersController>()
                    .GetOfferController<RegularOffers.AceInTheHole.AceInTheHoleOfferController>(RegularOffers.RegularOfferType.AceInTheHole);
                WinSeasons(2);
                offer.TryToStartOffer(RegularOffers.AceInTheHole.AceInTheHoleStartType.AfterClosingPaywallWindow);
                Assert.True(offer.IsOfferAvailable());
            }
        }

        [Fact]
        public void OffersSavedWithoutTheAceInTheHoleOfferStillLetItStart()
        {
            using (var run = new Run(() =>
            {
                var saved = new RegularOffers.DataHolder();
                // The offer's entry is removed from the saved data, and the controller must still
                // run the offer without it.
                saved.Data.OffersData.Remove(RegularOffers.RegularOfferType.AceInTheHole);
                saved.WriteData();
            }))
            {
                var offer = run.Get<RegularOffers.IRegularOffersController>()
                    .GetOfferController<RegularOffers.AceInTheHole.AceInTheHoleOfferController>(RegularOffers.RegularOfferType.AceInTheHole);
                WinSeasons(2);
                offer.TryToStartOffer(RegularOffers.AceInTheHole.AceInTheHoleStartType.AfterClosingPaywallWindow);
                Assert.True(offer.IsOfferAvailable());
            }
        }

        [Fact]
        public void TheGameStartsOnAPhoneSetToArabicOfSaudiArabia()
        {
            // CultureInfo.CurrentCulture applies to the current thread; the finally puts the old
            // culture back so later tests run in the usual one.
            CultureInfo culture = CultureInfo.CurrentCulture;
            // The default calendar of this culture is not Gregorian, so any date code that relies
            // on the current culture is put to the test here.
            CultureInfo.CurrentCulture = new CultureInfo("ar-SA");
            try
            {
                using (var run = new Run())
                {
                    // The program reaches the menu, and the Valentine's Day offer, which depends
                    // on the date, is not reported as available.
                    Assert.Equal("Menu", run.Host.SceneName);
                    Assert.False(run.Get<TemporalOffers.ITemporalOffersController>().IsOfferAvailable(TemporalOffers.TemporalOfferType.ValentinesDay));
                }
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ATemporalOfferIsOverWhenItsDurationHasPassed()
        {
            using (var run = new Run(() =>
            {
                var saved = new PlayerPrefsDataHolder<TemporalOffers.Prefs.TemporalOffersData>();
                // Marked available at the last check, but started 25 hours ago, one hour past the
                // 24-hour duration shown by the new-season test.
                saved.Data.Offers.Add(new TemporalOffers.Prefs.OfferData(TemporalOffers.TemporalOfferType.NewSeasonOffer)
                {
                    WasAvailableAtLastCheck = true, StartDate = DateTime.Now.AddHours(-25)
                });
                saved.WriteData();
            }))
            {
                var offers = run.Get<TemporalOffers.ITemporalOffersController>();
                Assert.False(offers.IsOfferAvailable(TemporalOffers.TemporalOfferType.NewSeasonOffer));
                // Once the offer is over, the time until its end is reported as zero rather than a
                // negative hour.
                Assert.Equal(TimeSpan.Zero, offers.GetTimeUntilEnd(TemporalOffers.TemporalOfferType.NewSeasonOffer));
            }
        }
    }
}
