/*
 * Victory window for finishing a metaworld. On open it shows the crystals reward group for V2 and
 * the coins group otherwise. The close button resets stored metaworld progress and grants the
 * version-specific reward: 1000 coins for V1 or 5 crystals for V2. It then grants an
 * unlimited-lives period, fires the completed signal, closes through the base class and starts a
 * coroutine for analytics. When the window closes in a V1 metaworld scene, the map scene is loaded
 * for that metaworld.
 */
using System.Collections;
using Coins;
using Lives;
using Metaworld;
using Metaworld.Signals;
using Rewards;
using Scenes;
using UnityEngine;
using Analytics.Main;
using Crystals;
using UnityEngine.Serialization;
using Zenject;
using Currency;

namespace Windows.MetaworldWin
{
    public class MetaworldWinWindow : BaseWindow
    {
        [Inject] private readonly ILivesController _livesController;
        [Inject] private readonly ICoinsController _coinsController;
        [Inject] private readonly IRewardsController _rewardsController;
        [Inject] private readonly IScenesController _scenesController;
        [Inject] private readonly IMainAnalyticsController _mainAnalyticsController;
        [Inject] private readonly MetaworldCompletedSignal.Trigger _metaworldCompletedSignal;
        [Inject] private readonly IMetaworldController _metaworldController;
        [Inject] private readonly ICrystalsController _crystalsController;
        
        [SerializeField] private GameObject _coinsGroup;
        [SerializeField] private GameObject _crystalsGroup;

        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);
            
            // Any type other than V2 falls into the coins display here.
            var isMetaworldV2 = _metaworldController.GetCurrentMetaworldType() == MetaworldType.V2;
            
            _coinsGroup.SetActive(!isMetaworldV2);
            _crystalsGroup.SetActive(isMetaworldV2);
        }

        public override void OnClose()
        {
            base.OnClose();
            // Only V1 returns to the map from here. The map params carry the current metaworld's
            // scene id.
            if (_metaworldController.GetCurrentMetaworldType() == MetaworldType.V1 &&
                _scenesController.CurrentScene.IsAnyMetaworld())
            {
                _scenesController.LoadScene(SceneId.Map,
                                            new Map.MapParams(Map.MapEntryMode.None,
                                                              _metaworldController.GetCurrentMetaworldSceneId()));
            }
        }

        protected override void CloseButtonClick()
        {
            UserDataHolder.ResetMetaworldProgress();
            // V1 and V2 are checked separately, so a type that is neither receives only the
            // unlimited lives.
            if (_metaworldController.GetCurrentMetaworldType() == MetaworldType.V1)
            {
                // The balance is increased directly. The queue entry is added separately.
                _coinsController.IncreaseCoinsCount(1000);
                _rewardsController.AddRewardToQueue(RewardType.Coins, 1000);
            }

            if (_metaworldController.GetCurrentMetaworldType() == MetaworldType.V2)
            {
                _crystalsController.IncreaseCrystalsCount(5);
                _rewardsController.AddRewardToQueue(RewardType.Crystals, 5);
                _mainAnalyticsController.SendGetCrystalsEvent(CrystalsSource.WinMetaworldV2, 5, 0);
            }

            // 172800 equals 48 × 3600, and the same 48 is passed to the reward queue on the next
            // line.
            _livesController.AddUnlimitedLivesPeriod(172800);
            _rewardsController.AddRewardToQueue(RewardType.UnlimitedLives, 48);
            // The completed signal fires after all rewards are granted and before the base close.
            _metaworldCompletedSignal.Fire();
            
            base.CloseButtonClick();
            SendAnalytics().Execute();
        }

        private IEnumerator SendAnalytics()
        {
            if (_metaworldController.GetCurrentMetaworldType() == MetaworldType.V1)
            {
                _mainAnalyticsController.SendSpecialLocationAppRewardGetCoins();
            }
            // The unlimited-lives event is sent half a second after the coins event, which is sent
            // only for V1.
            yield return new WaitForSeconds(0.5f);
            _mainAnalyticsController.SendSpecialLocationAppRewardUnlim();
        }
    }
}
