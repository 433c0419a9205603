/*
 * Reward window for finishing a metaworld, whose behaviour depends on the MetaworldType read from
 * the metaworld controller on each check. Initialize picks which currency group is visible. The
 * close button resets metaworld progress, grants that type's currency plus unlimited lives, queues
 * the matching rewards and fires the completion signal, then closes through the base class.
 * OnClose may send a V1 player back to the map, and a short coroutine reports the rewards to
 * analytics.
 */
using Mitaro.TreasureHunters.Analytics.Main;
using Mitaro.TreasureHunters.Coins;
using Mitaro.TreasureHunters.Crystals;
using Mitaro.TreasureHunters.Lives;
using Mitaro.TreasureHunters.Map;
using Mitaro.TreasureHunters.Metaworld;
using Mitaro.TreasureHunters.Metaworld.Signals;
using Mitaro.TreasureHunters.Rewards;
using Mitaro.TreasureHunters.Scenes;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Windows.MetaworldWin
{
	public class MetaworldWinWindow : BaseWindow
	{
		[Inject]
		private readonly ILivesController _livesController;
		[Inject]
		private readonly ICoinsController _coinsController;
		[Inject]
		private readonly IRewardsController _rewardsController;
		[Inject]
		private readonly IScenesController _scenesController;
		[Inject]
		private readonly IMainAnalyticsController _mainAnalyticsController;
		[Inject]
		private readonly MetaworldCompletedSignal.Trigger _metaworldCompletedSignal;
		[Inject]
		private readonly IMetaworldController _metaworldController;
		[Inject]
		private readonly ICrystalsController _crystalsController;

		[SerializeField]
		private GameObject _coinsGroup;
		[SerializeField]
		private GameObject _crystalsGroup;

		public override void Initialize(BaseWindowParams @params)
		{
			base.Initialize(@params);

			// Any type other than V2, V1 included, shows the coins group; only V2 shows crystals,
			// so exactly one of the two is active.
			var isMetaworldV2 = _metaworldController.GetCurrentMetaworldType() == MetaworldType.V2;

			_coinsGroup.SetActive(!isMetaworldV2);
			_crystalsGroup.SetActive(isMetaworldV2);
		}

		public override void OnClose()
		{
			base.OnClose();

			// Only a V1 metaworld reloads the map, and only while the current scene is a metaworld
			// scene; the map opens with MapEntryMode.None and the metaworld's scene id.
			if (_metaworldController.GetCurrentMetaworldType() == MetaworldType.V1 && _scenesController.CurrentScene.IsAnyMetaworld())
			{
				var metaworldSceneId = _metaworldController.GetCurrentMetaworldSceneId();
				_scenesController.LoadScene(SceneId.Map, new MapParams(MapEntryMode.None, metaworldSceneId));
			}
		}

		protected override void CloseButtonClick()
		{
			// A type that is neither V1 nor V2 gets no currency below but still gets the unlimited
			// lives period.
			UserDataHolder.ResetMetaworldProgress();

			if (_metaworldController.GetCurrentMetaworldType() == MetaworldType.V1)
			{
				_coinsController.IncreaseCoinsCount(1000);
				_rewardsController.AddRewardToQueue(RewardType.Coins, 1000);
			}
			if (_metaworldController.GetCurrentMetaworldType() == MetaworldType.V2)
			{
				_crystalsController.IncreaseCrystalsCount(5);
				_rewardsController.AddRewardToQueue(RewardType.Crystals, 5);
				_mainAnalyticsController.SendGetCrystalsEvent(Crystals.CrystalsSource.WinMetaworldV2, 5, 0);
			}

			// The lives grant and its reward-queue entry take separate numbers, so changing one
			// does not change the other.
			_livesController.AddUnlimitedLivesPeriod(172800);
			_rewardsController.AddRewardToQueue(RewardType.UnlimitedLives, 48);

			_metaworldCompletedSignal.Fire();

			base.CloseButtonClick();

			CoroutineExtensions.Execute(SendAnalytics());
		}

		System.Collections.IEnumerator SendAnalytics()
		{
			// The V1 coins event is sent at once; the unlimited-lives event follows 0.5 seconds
			// later for every type.
			if (_metaworldController.GetCurrentMetaworldType() == MetaworldType.V1)
			{
				_mainAnalyticsController.SendSpecialLocationAppRewardGetCoins();
			}

			yield return new WaitForSeconds(0.5f);
			_mainAnalyticsController.SendSpecialLocationAppRewardUnlim();
		}
	}
}
