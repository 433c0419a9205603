/*
 * Shows the lives shop popup. Initialize refreshes the layout and reports a store view with the
 * call reason from LivesWindowParams. Buy spends 500 coins for 5 lives or sends the player to the
 * bank. Ask opens the lives request window, routing through the no-internet or auth window first
 * when needed. The layout is refreshed after the auth window closes, because the social network
 * type decides which free-lives group is shown.
 */
using Analytics_Legacy.Main;
using Currency;
using Lives;
using Rewards_Legacy;
using Social_Legacy;
using SocialNetworks;
using SocialNetworks.Adapters.SocialUtils;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Windows_Legacy.Authorization;
using Windows_Legacy.Bank;
using Windows_Legacy.Request;
using Zenject;

namespace Windows_Legacy.Lives
{
    public class LivesWindow : BaseWindow
    {
        [Inject] private ISocialController _socialController = null;
        [Inject] private IMainAnalyticsController _mainAnalyticsController = null;
        [Inject] private ILivesController _livesController = null;
        [Inject] private ICoinsController _coinsController = null;
        [Inject] private IRewardsController _rewardsController = null;

        public GameObject FreeLivesAvailableGroup;
        public GameObject FreeLivesUnavailableGroup;
        public List<TextMeshController> Prices = new List<TextMeshController>();

        private LivesWindowParams _params;

        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);

            _params = @params as LivesWindowParams;

            UpdateWindow();
            _mainAnalyticsController.SendViewAttemptStoreEvent(_params.CallReason);
        }

        public override void OnClose()
        {
            base.OnClose();
        }

        private void UpdateWindow()
        {
            // Free lives are offered on every network except SocialNetworkId.Ok, including when no
            // network is set. The matching group and animation state follow this flag.
            bool freeLivesAvailable = _socialController.GetCurrentType() != SocialNetworkId.Ok;

            FreeLivesAvailableGroup.SetActive(freeLivesAvailable);
            FreeLivesUnavailableGroup.SetActive(!freeLivesAvailable);
            // Every price label gets the same localized text with 500 filled in, which is the coin
            // price BuyButtonClick also checks.
            Prices.ForEach(c => c.SetText(string.Format(Languages.Localization.GetText(LocalizationStringId.LivesWindowFor), 500)));
            GetAnimator().Play(freeLivesAvailable ? "FreeLivesAvailable" : "FreeLivesUnavailable");
        }

        private void BuyButtonClick()
        {
            if (_coinsController.GetCoinsCount() >= 500)
            {
                // Analytics receives how many lives the purchase restores, 5 minus the current
                // count; for example, 2 lives gives 3. This is computed before IncreaseLives
                // changes the count.
                _mainAnalyticsController.SendRestoreAttemptsEvent(_params.CallReason, 5 - _livesController.GetLivesCount());
                _livesController.IncreaseLives(5);
                _coinsController.DecreaseCoinsCount(500);

                WindowsManager.CloseWindow(WindowType.Lives, animated:true, playSound:false);
                _rewardsController.AddRewardToQueue(RewardType.Lives, 5);
            }
            else
            {
                // When coins are short, the bank opens with a Lives transaction context for the
                // 500-coin price, and no lives are granted.
                WindowsManager.OpenWindow(WindowType.Bank, new BankWindowParams(new Models.Roots.Players.Payments.TransactionContext_Legacy(Models.Roots.Players.Payments.TransactionContextType_Legacy.Default,
                  Payment.TransactionReason.Lives, 500)));
            }
        }

        private void AskButtonClick()
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                WindowsManager.OpenWindow(WindowType.NoInternet);
                return;
            }

            if (_socialController.GetCurrentType() == SocialNetworkId.Invalid)
            {
                // With no social network the auth window opens. Its callback only refreshes this
                // window, so the player must press Ask again.
                WindowsManager.OpenWindow(WindowType.Auth, new AuthWindowParams(OnAuthWindowClosed, AuthWindowCallReason.LivesWindow, Models.Model.Root.Player.Social.LastSocialNetworkId));
                return;
            }

            var param = new RequestWindowLivesParams(RequestWindowType.Lives, null, _params.CallReason);
            WindowsManager.OpenWindow(WindowType.Request, param);
        }

        private void OnAuthWindowClosed(bool result)
        {
            UpdateWindow();
        }
    }
}
