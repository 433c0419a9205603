/*
 * Reward window for finishing a metaworld. Initialize shows the coin group or the crystal group
 * depending on the current metaworld type. The close button then credits the matching reward: V1
 * gets 1000 coins, V2 gets 5 crystals plus a crystals analytics event, and every type gets
 * unlimited lives. Each grant is also queued for reward display. The completed signal then fires,
 * the window closes, and the analytics coroutine starts.
 */
namespace Windows_Legacy.MetaworldWin {
    using System.Collections;
    using Analytics_Legacy.Main;
    using Currency;
    using global::Lives;
    using Rewards_Legacy;
    using Icons;
    using Utils.Extensions.Coroutines;
    using Zenject;
    using Metaworld;
    using Metaworld.Signals;
    using UnityEngine;
    using Crystals;

    public class MetaworldWinWindow : BaseWindow {
        [Inject] private readonly ILivesController _livesController;
        [Inject] private readonly ICoinsController _coinsController;
        [Inject] private readonly IRewardsController _rewardsController;
        [Inject] private readonly IMainAnalyticsController _mainAnalyticsController;
        [Inject] private readonly MetaworldCompletedSignal _metaworldCompletedSignal;
        [Inject] private readonly IMetaworldController _metaworldController;
        [Inject] private readonly ICrystalsController _crystalsController;

        [SerializeField] private GameObject _coinsGroup;
        [SerializeField] private GameObject _crystalsGroup;

        public override void Initialize(BaseWindowParams @params) {
            base.Initialize(@params);

            // Only V2 shows crystals; any other type, V1 included, shows the coin group.
            bool isV2 = _metaworldController.GetCurrentMetaworldType() == MetaworldType.V2;
            _coinsGroup.SetActive(!isV2);
            _crystalsGroup.SetActive(isV2);
        }
        
        public override void OnClose() {
            base.OnClose();
        }

        protected override void CloseButtonClick() {
            switch(_metaworldController.GetCurrentMetaworldType()) {
                case MetaworldType.V1:
                    _coinsController.IncreaseCoinsCount(1000);
                    _rewardsController.AddRewardToQueue(RewardType.Coins, 1000);
                    break;
            } 

            // A type other than V1 or V2 gets neither coins nor crystals, only the lives below.
            if(_metaworldController.GetCurrentMetaworldType() == MetaworldType.V2) {
                _crystalsController.IncreaseCrystalsCount(5);
                _rewardsController.AddRewardToQueue(RewardType.Crystals, 5);
                _mainAnalyticsController.SendGetCrystalsEvent(CrystalsSource.WinMetaworldV2, 5, 0);
            }
            
            // 172800 equals 48 × 3600, and the display queue is given 48 for this same grant.
            _livesController.AddUnlimitedLivesPeriod(172800);
            _rewardsController.AddRewardToQueue(RewardType.UnlimitedLives, 48);

            // Fired after all grants, before the window closes.
            _metaworldCompletedSignal.Fire();

            base.CloseButtonClick();
            // Runs in the global space and is started after the window has closed.
            SendAnalytics().Execute(ExecutingSpace.Global);
        }

        /// <summary>
        /// For V1 this sends the coins event at once; for every type it sends the unlimited-lives
        /// event 0.5 s later.
        /// </summary>
        private IEnumerator SendAnalytics() {
            if(_metaworldController.GetCurrentMetaworldType() == MetaworldType.V1) {
                _mainAnalyticsController.SendSpecialLocationAppRewardGetCoins();
            }
            yield return new WaitForSeconds(0.5f);

            _mainAnalyticsController.SendSpecialLocationAppRewardUnlim();
        }
    }
}
