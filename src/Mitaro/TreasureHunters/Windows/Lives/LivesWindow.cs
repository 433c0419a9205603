/*
 * Runs the lives store window: buying 5 lives for 400 coins, or asking friends for lives.
 * Initialize keeps the LivesWindowParams, lays the window out by social network type and reports a
 * store view with the call reason. An ask made without a social login goes through an auth window,
 * whose close callback redraws the layout for the new social type.
 */
using Mitaro.TreasureHunters.Analytics.Main;
using Mitaro.TreasureHunters.Coins;
using Mitaro.TreasureHunters.Language;
using Mitaro.TreasureHunters.Lives;
using Mitaro.TreasureHunters.Payment;
using Mitaro.TreasureHunters.Rewards;
using Mitaro.TreasureHunters.Social;
using Mitaro.TreasureHunters.Windows.Authorization;
using Mitaro.TreasureHunters.Windows.Bank;
using Mitaro.TreasureHunters.Windows.Request;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Windows.Lives
{
    public class LivesWindow : BaseWindow
    {
        [Inject]
        private ISocialController _socialController = null;

        [Inject]
        private IMainAnalyticsController _mainAnalyticsController = null;
        
        [Inject] 
        private ILivesController _livesController = null;
        
        [Inject]
        private ICoinsController _coinsController = null;

        [Inject]
        private IRewardsController _rewardsController = null;

        public GameObject FreeLivesAvailableGroup = null;
        public GameObject FreeLivesUnavailableGroup = null;

        private LivesWindowParams _params;

        public System.Collections.Generic.List<TextMeshController> Prices = new System.Collections.Generic.List<TextMeshController>();

        #region BaseWindow

        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);

            // Initialize expects LivesWindowParams, because CallReason is read from _params here
            // and in both click handlers.
            _params = @params as LivesWindowParams;
            
            UpdateWindow();
            
            _mainAnalyticsController.SendViewAttemptStoreEvent(_params.CallReason);
        }

        public override void OnClose()
        {
            base.OnClose();
        }

        #endregion

        #region Общие методы

        private void UpdateWindow()
        {
            // True for every type other than SocialNetworkType.OK, including None, so the
            // free-lives group and the FreeLivesAvailable animator state show unless that exact
            // type is current.
            bool isRuSocial = _socialController.GetCurrentType() != SocialNetworkType.OK;
            
            FreeLivesAvailableGroup.SetActive(isRuSocial);
            FreeLivesUnavailableGroup.SetActive(!isRuSocial);
            
            // Each price label gets the same localized format with 400 filled in, which is the
            // coin cost that BuyButtonClick checks and deducts.
            Prices.ForEach(c =>
            {
                c.SetText(
                    string.Format(LanguageController.GetText(LangElement.LivesWindowFor), 400));
            });
            
            GetAnimator().Play(isRuSocial ? "FreeLivesAvailable" : "FreeLivesUnavailable");
        }
        
        private void BuyButtonClick()
        {
            if (_coinsController.GetCoinsCount() >= 400)
            {
                // Counts restored lives before IncreaseLives runs: with 2 lives it sends 5 - 2 =
                // 3.
                _mainAnalyticsController.SendRestoreAttemptsEvent(_params.CallReason,
                    5 - _livesController.GetLivesCount());

                _livesController.IncreaseLives(5);
                _coinsController.DecreaseCoinsCount(400);
                _windowsController.CloseWindow(WindowType.Lives, true, false);
                _rewardsController.AddRewardToQueue(RewardType.Lives, 5);
            }
            else
            {
                // Short of coins, the bank opens with a transaction context naming lives and the
                // 400-coin need; no lives or coins change here.
                _windowsController.OpenWindow(WindowType.Bank,
                    new BankWindowParams(new TransactionContext(TransactionReason.Lives, 400)));
            }
        }
        
        private void AskButtonClick()
        {
            // Checks go in order: offline shows the no-internet window, no social login opens
            // authorization, and only a logged-in online player reaches the lives request window.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                _windowsController.OpenWindow(WindowType.NoInternet);
                return;
            }
            
            if(_socialController.GetCurrentType() == SocialNetworkType.None)
            {
                _windowsController.OpenWindow(WindowType.Auth,
                    new AuthWindowParams(OnAuthWindowClosed, AuthWindowCallReason.LivesWindow,
                        UserDataHolder.GetLastSocialType()));
                return;
            }
            
            _windowsController.OpenWindow(WindowType.Request, new RequestWindowLivesParams(RequestWindowType.Lives, null, _params.CallReason));
        }

        private void OnAuthWindowClosed(bool result)
        {
            UpdateWindow();
        } 

        #endregion
    }
}
