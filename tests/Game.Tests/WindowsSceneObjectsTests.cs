using System.Linq;
using UnityEngine;
using Windows;
using Xunit;

namespace Game.Tests
{
    // Objects the windows' prefabs and the Metaworld scenes hold: the Metaworld shop's offers, the request
    // window's moves group, the bonus map's expiration timer and crystals panel.
    public partial class WindowsTests
    {
        [Fact]
        public void AMetaworldShopOfferBeyondTheCrystalsOnlySaysSoAndTheMapShowsTheCrystalsAndTimeLeft()
        {
            Start();
            UserDataHolder.CheatOpenLevel(2, 2, false);
            // The first win of a MetaworldV2 level gives a crystal, as TaskController reports it.
            EventPublisher.Publish(new global::Game.Task.Events.UserWonLevel(0, 0, LevelType.MetaworldV2, new EndBattleResult { IsFirstWin = true }));
            _host.Project.Container.Resolve<Scenes.IScenesController>().LoadScene(Scenes.SceneId.MetaworldV2,
                new Metaworld.MetaworldMapParams(Metaworld.MetaworldEntryMode.None));
            HostFixture.RunUntil(_host, () => _host.SceneName == "MetaworldV2" && _windows.IsWindowOpened(WindowType.MetaworldTutorial), 300);
            _windows.CloseWindowsInstantly();
            Assert.Equal("1", Shown<TopPanels.Crystals.CrystalsPanelController>().transform.Find("_crystals").GetComponent<TextMeshController>().Text);
            // A fresh period of 7 days, shown as days, hours and minutes.
            Assert.Equal("06:23:59", Shown<Metaworld.MetaworldExpirationTimer>().transform.Find("_timer").GetComponent<TextMeshController>().Text);

            var coins = _host.Project.Container.Resolve<Currency.ICoinsController>();
            var bonuses = _host.Project.Container.Resolve<global::Bonuses.IBonusesController>();
            int coinsBefore = coins.GetCoinsCount();
            // The shop button, then the first offer (two cross-line and two rhombus bonuses for 2 crystals: one is too few).
            _host.Run(60, new[] { "MetaworldShopButton", "Product1" });
            Assert.True(_windows.IsWindowOpened(WindowType.MetaworldV2Message));
            Assert.Equal(1, _host.Project.Container.Resolve<Crystals.ICrystalsController>().GetCrystalsCount());
            Assert.Equal(coinsBefore, coins.GetCoinsCount());
            Assert.Equal(0, bonuses.GetBonusCount(BonusType.CrossLines));
        }

        [Fact]
        public void AskFriendsOfTheEndMovesWindowOpensTheMovesRequestWhoseSentRequestGivesThreeMoves()
        {
            var server = SignedIn();
            try
            {
                StartLevel();
                var moves = _host.Scene.Container.Resolve<global::IMovesController>();
                int before = moves.RemainingMoves;
                Open<Windows.EndMoves.EndMovesWindow>(WindowType.EndMoves);
                Press(Shown<Windows.EndMoves.AskFriendsGroup>(), "ButtonClick");
                var window = Shown<Windows.Request.RequestWindow>();
                Assert.True(window.transform.Find("Moves/FB").gameObject.activeSelf);
                Assert.False(window.transform.Find("Lives").gameObject.activeSelf);

                Press(window.transform.Find("Moves").GetComponent<Windows.Request.MovesRequestGroup>(), "OnFBSendButtonClick");
                Answered(() => !_windows.IsWindowOpened(WindowType.EndMoves));
                Assert.Equal(new[] { "fb-2" }, Facebook.Unity.FB.AppRequests.Last());
                Assert.Equal(before + 3, moves.RemainingMoves);
            }
            finally
            {
                SignOut(server);
            }
        }
    }
}
