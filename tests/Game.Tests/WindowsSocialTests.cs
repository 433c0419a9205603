/*
 * Tests the windows that depend on a server, an ad, a cached banner or saved seasonal offers.
 * Social tests go through SignedIn, which sets up a GameServerStandIn with three Facebook users
 * and logs the player in; each of them ends with SignOut in finally, so the next test gets neither
 * the server nor the Facebook user. Server answers arrive asynchronously, so the steps that depend
 * on them wait in Answered, which runs frames until a condition holds. Click taps a named button
 * and runs 40 frames. The other tests prepare their own data: holiday offers saved before the
 * start, a cross-promo server set through an environment variable, or an ad that is not available.
 */
using System;
using System.Linq;
using Servers;
using UnityEngine;
using Windows;
using Xunit;

namespace Game.Tests
{
    // The windows that need a network, an ad, a banner or an offer from the databases.
    public partial class WindowsTests
    {
        // The player's tap on a wired button of the open window.
        private void Click(string button)
        {
            // The button is found by its name; the 40 frames after the tap let the window react
            // before the test checks anything.
            PlayerInput.Click(button);
            _host.Run(40);
        }

        // Runs until done holds, waiting on the answers of the server stand-in.
        private void Answered(Func<bool> done)
        {
            // Runs at most 3000 rounds of one frame followed by a 1 ms sleep, so the answer may
            // take several seconds of real time; the sleep lets real time pass while the server
            // replies.
            for (int i = 0; i < 3000 && !done(); i++)
            {
                _host.Run(1);
                System.Threading.Thread.Sleep(1);
            }
            // Fails with "no answer" if done still does not hold after the last round.
            Assert.True(done(), "no answer");
        }

        // Ann signs in on Facebook at the menu; her friend Bob plays too, Cid does not.
        private GameServerStandIn SignedIn(Action<GameServerStandIn> before = null)
        {
            var server = new GameServerStandIn().Use();
            // The callback runs before the users are added and before the game signs in, so a test
            // can give the server's players their requests and lives in advance.
            before?.Invoke(server);
            // fb-1 is the player and is friends with fb-2 and fb-3; fb-2 has a token and plays,
            // while fb-3 has none and does not, which is what the friend lists below select on.
            server.AddFacebookUser("fb-1", "Ann", "token-1", "fb-2", "fb-3");
            server.AddFacebookUser("fb-2", "Bob", "token-2", "fb-1");
            server.AddFacebookUser("fb-3", "Cid", null, "fb-1");
            // The Facebook login will hand out fb-1's token.
            Facebook.Unity.FB.SetUserForTest("token-1");
            try
            {
                Start();
                Social.LoginResponse answer = null;
                _host.Project.Container.Resolve<Social.ISocialController>().Login(Social.SocialNetworkType.Facebook, response => answer = response);
                Answered(() => answer != null);
                // The login must end with access granted; any other code fails the setup.
                Assert.Equal((int) Social.ResponseCodes.AccessGranted, answer.Code);
                return server;
            }
            catch
            {
                // If the setup fails, the server and the Facebook user are cleared here before
                // rethrowing, because the caller never gets the server and so never reaches its
                // finally.
                SignOut(server);
                throw;
            }
        }

        private void SignOut(GameServerStandIn server)
        {
            // Clears the Facebook user first, then disposes of the server.
            Facebook.Unity.FB.SetUserForTest(null);
            server.Dispose();
        }

        [Fact]
        public void TheMailListsAFriendsRequestAndHisLifeAndSendsAndTakesThem()
        {
            var server = SignedIn(s =>
            {
                // fb-2 has asked fb-1 for a life and has also sent fb-1 one, which gives the mail
                // its two messages.
                s.GetPlayer("fb-1").LifeRequests.Add("fb-2");
                s.GetPlayer("fb-1").LivesSent.Add("fb-2");
            });
            try
            {
                var lives = _host.Project.Container.Resolve<Lives.ILivesController>();
                // One life is spent so that the life taken from the mail brings the count back to
                // MAX_LIVES.
                lives.DecreaseLives();
                var window = Open<Windows.Mail.MailWindow>(WindowType.Mail);
                var panels = window.transform.Find("Messages/Panels").GetComponentsInChildren<Windows.Mail.Panel.MailWindowPanel>();
                Assert.Equal(2, panels.Length);
                Assert.Equal("MailLivesRequest", panels[0].transform.Find("_message").GetComponent<TextMeshController>().Text);
                Assert.Equal("MailLivesResponse", panels[1].transform.Find("_message").GetComponent<TextMeshController>().Text);

                // Sending Bob the life he asked for, then taking the one he sent.
                Press(panels[0], "ButtonClick");
                // Each press waits for the panel's success object to show, which is the sign that
                // the server answered.
                Answered(() => panels[0].transform.Find("_successObject").gameObject.activeSelf);
                Assert.Contains("fb-1", server.GetPlayer("fb-2").LivesSent);
                Press(panels[1], "ButtonClick");
                Answered(() => panels[1].transform.Find("_successObject").gameObject.activeSelf);
                // Taking the life removes it from what the server holds for fb-1.
                Assert.Empty(server.GetPlayer("fb-1").LivesSent);
                Assert.Equal(Lives.LivesController.MAX_LIVES, lives.GetLivesCount());
            }
            finally
            {
                SignOut(server);
            }
        }

        [Fact]
        public void LivesGiftSendsALifeToEveryFriendWhoPlays()
        {
            var server = SignedIn();
            try
            {
                bool closed = false;
                var window = Open<Windows.LivesGift.LivesGiftWindow>(WindowType.LivesGift, new Windows.LivesGift.LivesGiftWindowParams(() => closed = true));
                Assert.True(window.transform.Find("FB").gameObject.activeSelf);
                Assert.False(window.transform.Find("VK").gameObject.activeSelf);
                // Only fb-2, the friend who plays, is chosen for a gift; fb-3 is left out.
                Assert.Equal(new[] { "fb-2" }, window.transform.Find("FB").GetComponent<Windows.Friends.FBFriendsGroup>().SelectedFriends);

                Click("SendButton");
                // The window's close callback is the sign that the send has finished.
                Answered(() => closed);
                Assert.Equal(new[] { "fb-1" }, server.GetPlayer("fb-2").LifeGifts);
                Assert.False(_windows.IsWindowOpened(WindowType.LivesGift));
            }
            finally
            {
                SignOut(server);
            }
        }

        [Fact]
        public void TheLivesWindowAsksTheFriendsWhoPlayForALife()
        {
            var server = SignedIn();
            try
            {
                _host.Project.Container.Resolve<Lives.ILivesController>().DecreaseLives();
                var lives = Open<Windows.Lives.LivesWindow>(WindowType.Lives, new Windows.Lives.LivesWindowParams(Windows.Lives.LivesWindowCallReason.LivesButtonClick));
                Press(lives, "AskButtonClick");
                var window = Shown<Windows.Request.RequestWindow>();
                // Asking opens the request window with its lives part showing the Facebook group.
                Assert.True(window.transform.Find("Lives/FB").gameObject.activeSelf);

                Click("SendButton");
                Answered(() => server.GetPlayer("fb-2").LifeRequests.Contains("fb-1"));
                // The server records the request before its answer reaches the game: wait for the answer to close the window.
                Answered(() => !_windows.IsWindowOpened(WindowType.Request));
                // The social controller now remembers fb-2 as already asked.
                Assert.Contains("fb-2", _host.Project.Container.Resolve<Social.ISocialController>().AlreadyRequestedLives);
            }
            finally
            {
                SignOut(server);
            }
        }

        [Fact]
        public void InviteFriendsInvitesTheFriendsWhoDoNotPlayYet()
        {
            var server = SignedIn();
            try
            {
                var window = Open<Windows.InviteFriends.InviteFriendsWindow>(WindowType.InviteFriends,
                    new Windows.InviteFriends.InviteFriendsWindowParams(null, Windows.InviteFriends.InviteFriendsCallReason.Click));
                // Invites go only to fb-3, the friend who does not play yet.
                Assert.Equal(new[] { "fb-3" }, window.transform.Find("FB").GetComponent<Windows.Friends.FBFriendsGroup>().SelectedFriends);

                Click("SendButton");
                Answered(() => !_windows.IsWindowOpened(WindowType.InviteFriends));
                // The last Facebook app request went to fb-3 alone.
                Assert.Equal(new[] { "fb-3" }, Facebook.Unity.FB.AppRequests.Last());
            }
            finally
            {
                SignOut(server);
            }
        }

        [Fact]
        public void TheVkGroupWindowSignedInOnFacebookAsksToSwitchToVk()
        {
            var server = SignedIn();
            try
            {
                var window = Open<Windows.VkGroup.VkGroupWindow>(WindowType.VkGroup);
                Click("GameGroupButton");
                // While signed in on Facebook, the group button first asks to switch to VK,
                // showing its icon, and opens no link.
                Assert.True(_windows.IsWindowOpened(WindowType.ConfirmSocial));
                Assert.Equal("icon_VK", Shown<Windows.ConfirmSocial.ConfirmSocialWindow>().transform.Find("_socialIcon").GetComponent<tk2dSprite>().CurrentSprite.name);
                Assert.Empty(Application.OpenedUrls);
            }
            finally
            {
                SignOut(server);
            }
        }

        [Fact]
        public void TheChampionWindowShowsTheLevelsTopAndSharesTheWinOnTheWall()
        {
            var server = SignedIn();
            try
            {
                StartLevel();
                // A winning score of 99999 on level 0 gives the window the player's own score to
                // show.
                UserDataHolder.EndBattle(new LevelEndData { IsWin = true, Season = 0, Level = 0, LevelType = LevelType.Normal, Points = 99999, Stars = 3 });
                var window = Open<Windows.Champion.ChampionWindow>(WindowType.Champion);
                // No friend has played the level: the player tops the level's silver and gold scores.
                var scores = window.GetComponentsInChildren<Windows.TopPerson>().Select(p => p.transform.Find("_score").GetComponent<TextMeshController>().Text).ToList();
                Assert.Equal("99999", scores[0]);
                // The top has three entries, with the player's score first.
                Assert.Equal(3, scores.Count);

                Click("ShareButton");
                // Sharing closes the window once it is done.
                Answered(() => !_windows.IsWindowOpened(WindowType.Champion));
            }
            finally
            {
                SignOut(server);
            }
        }

        [Fact]
        public void RunningHolidayOffersOpenOnTheMapByPriorityAndTheirBuysGoToTheStore()
        {
            _data = HostFixture.NewDataFolder();
            // The fresh folder becomes the persistent data path before the offers are saved, so
            // the start below reads them.
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", _data);
            PlayerLoop.Reset();
            var saved = new PlayerPrefsDataHolder<TemporalOffers.Prefs.TemporalOffersData>();
            foreach (var type in new[] { TemporalOffers.TemporalOfferType.VelvetSeason, TemporalOffers.TemporalOfferType.ValentinesDay, TemporalOffers.TemporalOfferType.EasterSpecial, TemporalOffers.TemporalOfferType.IndependenceDay })
            {
                // Each offer was available at the last check and started an hour ago, so all four
                // are running at the start.
                saved.Data.Offers.Add(new TemporalOffers.Prefs.OfferData(type) { WasAvailableAtLastCheck = true, StartDate = DateTime.Now.AddHours(-1) });
            }
            saved.WriteData();
            PlayerPrefs.Save();
            Start(again: true);
            _host.Project.Container.Resolve<Scenes.IScenesController>().LoadScene(Scenes.SceneId.Map,
                new Map.MapParams(Map.MapEntryMode.None, Scenes.SceneId.Menu));
            // Loading the Map opens the offers, and the test waits for the first window.
            HostFixture.RunUntil(_host, () => _windows.IsAnyWindowOpened(), 300);
            _host.Run(40);

            // The windows open in reverse of the order saved: Independence Day, Easter,
            // Valentine's Day and then Velvet Season, and closing each one opens the next.
            var independence = Shown<Windows.SeasonOffer.IndependenceDay.IndependenceDayOfferWindow>();
            Assert.Equal("2.99 USD", independence.transform.Find("_price").GetComponent<TextMeshController>().Text);
            // Published gathers the purchase-start events raised during the click, and exactly one
            // of them must name this offer's item.
            var started = Published<Payment.Events.ItemPurchaseStarted>(() => Click("BuyButton"));
            Assert.Equal(ShopItemType.IndependenceDayOffer, Assert.Single(started).ShopType);
            Press(independence, "CloseButtonClick");

            var easter = Shown<Windows.SeasonOffer.EasterSpecial.EasterSpecialOfferWindow>();
            Assert.Equal("1.99 USD", easter.transform.Find("_firstPrice").GetComponent<TextMeshController>().Text);
            Assert.Equal("6000", easter.transform.Find("_secondReward").GetComponent<TextMeshController>().Text);
            Press(easter, "CloseButtonClick");

            var valentines = Shown<Windows.SeasonOffer.ValentinesDay.ValentinesDayWindow>();
            Assert.Equal("3000", valentines.transform.Find("_reward").GetComponent<TextMeshController>().Text);
            started = Published<Payment.Events.ItemPurchaseStarted>(() => Click("BuyButton"));
            Assert.Equal(ShopItemType.OfferValentinesDay, Assert.Single(started).ShopType);
            Press(valentines, "CloseButtonClick");

            var velvet = Shown<Windows.SeasonOffer.VelvetSeason.VelvetSeasonWindow>();
            Assert.Equal("7000", velvet.transform.Find("Coins2").GetComponent<TextMeshController>().Text);
            // This window's price text has no space before the currency.
            Assert.Equal("5.99USD", velvet.transform.Find("Price2").GetComponent<TextMeshController>().Text);
            started = Published<Payment.Events.ItemPurchaseStarted>(() => Click("SecondBuyButton"));
            Assert.Equal(ShopItemType.OfferVelvetSeason2, Assert.Single(started).ShopType);
            // The window closes as the purchase starts.
            Assert.False(_windows.IsWindowOpened(WindowType.VelvetSeason));
            // The daily bonus window follows once the offers are done.
            HostFixture.RunUntil(_host, () => _windows.IsWindowOpened(WindowType.DailyBonus), 120);
        }

        [Fact]
        public void WithoutLivesACachedCrossPromoBannerShowsBeforeTheLivesWindow()
        {
            using (var promo = new CrossPromoServerStandIn())
            {
                // The promo server's Url with "v1" appended is set only around Start.
                Environment.SetEnvironmentVariable("CROSSPROMO_SERVER_URL", promo.Url + "v1");
                try
                {
                    Start();
                    // Waits until the first banner image has been fetched, so that it is cached
                    // before the banner is shown.
                    Answered(() => promo.Requests.Contains("/banners/1.png"));
                }
                finally
                {
                    Environment.SetEnvironmentVariable("CROSSPROMO_SERVER_URL", null);
                }
                for (int level = 0; level < 5; level++)
                {
                    UserDataHolder.EndBattle(new LevelEndData { IsWin = true, Season = 0, Level = level, LevelType = LevelType.Normal, Points = 1000, Stars = 1 });
                }
                OpenMap();
                var lives = _host.Project.Container.Resolve<Lives.ILivesController>();
                // All lives are spent, so starting a level calls for the lives window.
                while (lives.GetLivesCount() > 0)
                {
                    lives.DecreaseLives();
                }
                // Clicking level 0 on the map opens its start window.
                EventPublisher.Publish(new Map.Levels.Events.LevelClicked(0, 0));
                _host.Run(120);
                Press(Shown<Windows.LevelStart.LevelStartWindow>(), "StartButtonClick");

                // The banner shows first; closing it opens the lives window.
                var window = Shown<Windows.CrossPromo.CrossPromoWindow>();
                Assert.True(_windows.IsWindowOpened(WindowType.CrossPromo));
                // The cached banner shows in place of the window's image.
                Assert.Contains(window.GetComponentsInChildren<tk2dSprite>(), s => s != window.Image && s.GetComponent<MeshRenderer>().enabled);
                Assert.False(window.Image.GetComponent<MeshRenderer>().enabled);
                // The play button opens the promoted game's store link and closes the banner,
                // after which the lives window opens.
                Press(window, "PlayButtonClicked");
                Assert.Equal("https://store.example/other-game", Application.OpenedUrls.Last());
                Assert.False(_windows.IsWindowOpened(WindowType.CrossPromo));
                _host.Run(120);
                Assert.True(_windows.IsWindowOpened(WindowType.Lives));
            }
        }

        [Fact]
        public void AnAdThatIsNotThereLeavesTheAdWindowOpenWithTheSkippedNoticeAndGivesNothing()
        {
            Start();
            var coins = _host.Project.Container.Resolve<Currency.ICoinsController>();
            int before = coins.GetCoinsCount();
            bool? watched = null;
            var window = Open<Windows.Ad.AdWindow>(WindowType.Ad, new Windows.Ad.AdWindowParams(Ads.AdsContext.Coins, success => watched = success));
            // In the Coins context, the window shows the reward of 20 coins and hides the moves
            // part.
            Assert.Equal("20", window.transform.Find("CoinsCount").GetComponent<TextMeshController>().Text);
            Assert.False(window.transform.Find("Moves").gameObject.activeSelf);

            // The ads stand-in has no ad: the video fails, the skipped notice opens over the window.
            Click("GetButton");
            // The video fails because no ad is available, and the skipped notice opens over the ad
            // window, which stays open.
            Assert.True(_windows.IsWindowOpened(WindowType.VideoSkipped));
            Assert.True(_windows.IsWindowOpened(WindowType.Ad));
            Press(Shown<Windows.VideoSkipped.VideoSkippedWindow>(), "CloseButtonClick");
            Press(window, "CloseButtonClick");
            // The callback got false and no coins were given.
            Assert.False(watched);
            Assert.Equal(before, coins.GetCoinsCount());
            Assert.False(_windows.IsAnyWindowOpened());
        }
    }
}
