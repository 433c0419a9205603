/*
 * Shows the defeat window for metaworld levels, with a progress bar from the current score to the
 * first-star score and a choice to replay or skip. With no skip tickets, Skip starts a purchase
 * behind a spinner. With tickets, it uses one at once. UseSkipLevelTicket also runs whenever the
 * SkipLevelTicketsAdded signal fires while the window is open. Using a ticket records the level as
 * won at the first-star score, grants one crystal and leaves for the metaworld map in SkipLevel
 * mode. The signal and purchase handlers are added in Initialize and removed in OnClose.
 */
using System;
using Analytics_Legacy.Main;
using Crystals;
using Game_Legacy;
using Game_Legacy.Score;
using Game_Legacy.Tasks;
using Leaderboards;
using Leaderboards.Events;
using Legacy;
using Match3.Models.Seasons.Levels;
using Metaworld;
using Metaworld.Signals;
using Models.Model;
using Models.Roots.Players.Payments;
using Payment;
using Rewards_Legacy;
using Scenes;
using Scenes_Legacy;
using Sounds;
using UnityEngine;
using Utils.Extensions;
using Windows_Legacy.LevelDefeat;
using Zenject;

namespace Windows_Legacy.LevelDefeatMetaworldV2
{
	public class LevelDefeatMetaworldV2Window : BaseWindow
	{
		public TextMeshController WindowTitle;

		public TextMeshController SkipButtonTitle;
		public GameObject Content;
		public GameObject Spinner;
		public ProgressBar ProgressBar;
		public GameObject ReplayButtonGroup;
		public GameObject ReplayAndSkipButtonsGroup;

		[Inject]
		private ITasksManager _tasksManager;
		[Inject]
		private IMainAnalyticsController _mainAnalyticsController;
		[Inject]
		private IPaymentController _paymentController;
		[Inject]
		private SkipLevelTicketsAdded _skipLevelTicketsAdded;
		[Inject]
		private IMetaworldController _metaworldController;
		[Inject]
		private IScoreController _scoreController;
		[Inject] 
		private ILeaderboardsHandler _leaderboardsHandler;
		[Inject]
		private ICrystalsController _crystalsController;
		[Inject]
		private IRewardsController _rewardsController;
		[Inject] 
		private ILevelLoader _levelLoader;
		
		private LevelDefeatWindowParams _params;
		private GameParams _gameParams;
		/// <summary>
		/// Set only by UseSkipLevelTicket. It selects the SkipLevel entry mode when leaving.
		/// </summary>
		private bool _isSkipped;
		
		/// <summary>
		/// Loaded once in Initialize. It supplies the first-star score for the bar and for the
		/// skipped win.
		/// </summary>
		private LevelModel _level;
		
		public override void Initialize(BaseWindowParams @params)
		{
			base.Initialize(@params);
			_params = @params as LevelDefeatWindowParams;
			_gameParams = SceneParamsHolder.GetParams<GameParams>(SceneId.Match3);

			_level = _levelLoader.GetLevel(_gameParams.Season, _gameParams.Level, _gameParams.LevelType);
			
			SoundsPlayer.Play(SoundId.LevelDefeat);
			
			UpdateWindow();
            
			EventPublisher.Publish(new TopPanels.Lives.Events.SwitchLivesModeEvent(TopPanels.Lives.LivesMode.Real));

            _skipLevelTicketsAdded += UseSkipLevelTicket;

            _paymentController.OnPurchaseFinished += OnPurchaseFinished;
            
            GetAnimator().Play("Default");
		}

		public override void OnClose()
		{
			base.OnClose();
			_skipLevelTicketsAdded -= UseSkipLevelTicket;
			
			_paymentController.OnPurchaseFinished -= OnPurchaseFinished;
		}
		
		/// <summary>
		/// Only a failed purchase brings the content back. A success leaves the spinner showing.
		/// </summary>
		private void OnPurchaseFinished(bool isSuccess)
		{
			if (!isSuccess)
			{
				ShowContent(true);
			}
		}
		
		private void UseSkipLevelTicket()
		{
			_metaworldController.UseSkipLevelTicket();
			// The skip counts as a first win scored at exactly the first-star threshold.
			_leaderboardsHandler.UserWonLevel(new LevelResult
			{
				IsFirstWin = true,
				Level = _gameParams.Level,
				LevelType = LevelType.MetaworldV2,
				Score = _level.Stars.FirstStarScore
			});

			// The crystal is added to the count and also queued as a reward, with analytics
			// reporting it as a level win.
			_crystalsController.IncreaseCrystalsCount(1);
			_rewardsController.AddRewardToQueue(RewardType.Crystals, 1);
			_mainAnalyticsController.SendGetCrystalsEvent(CrystalsSource.WinLevel, 1, _gameParams.Level);
			
			_isSkipped = true;
			
			// Content is restored before the scene load that CloseWindowButtonClick starts.
			ShowContent(true);
			CloseWindowButtonClick();
		}
		
		private void UpdateWindow()
		{
			// Only Level + 1 appears here, with no season term: level 6 shows as 7.
			WindowTitle.SetText(String.Format(Localization.GetText(LocalizationStringId.LooseWindowTitle), (_gameParams.Level + 1).ToString()));
			ProgressBar.Initialize(_scoreController.Score, _level.Stars.FirstStarScore);
		}
		
		private void RestartButtonClick()
		{
			// Any reason except Exit restarts as after a loss. Unlike the regular defeat window,
			// no lives check runs here.
			LevelStartCallType callType = _params.CallReason != LevelLoseContext.Exit
				? LevelStartCallType.RestartAfterLose
				: LevelStartCallType.RestartAfterExit;
			EventPublisher.Publish(new GameStartRequired(
				new GameParams(_gameParams.Season, _gameParams.Level, _gameParams.LevelType, callType)));
		}

		private void SkipButtonClick()
		{
			// A purchase is only started when online. The content is hidden first so the spinner
			// covers the wait.
			if (_metaworldController.SkipLevelTickets == 0)
			{
				if (Application.internetReachability == NetworkReachability.NotReachable)
				{
					WindowsManager.OpenWindow(WindowType.NoInternet);
					return;
				}
				
				ShowContent(false);
				_mainAnalyticsController.SendClickBuyEvent(ShopItemType.MetaworldSkipLevel,
					new TransactionContext_Legacy(TransactionContextType_Legacy.Default, TransactionReason.MetaworldSkipLevel));
				_paymentController.PurchaseItem(ShopItemType.MetaworldSkipLevel);
			}
			else
			{
				UseSkipLevelTicket();
			}
		}
		
		private void ShowContent(bool value)
		{
			Content.SetActive(value);
			Spinner.SetActive(!value);
		}
		
		private void CloseWindowButtonClick()
		{
			MetaworldMapParams mapParams;
			// A level from a metaworld other than the current one opens the map with no
			// last-played level. Otherwise the level is passed along with the SkipLevel or None
			// mode.
			if (_gameParams.LevelType != _metaworldController.GetLevelTypeForCurrentMetaworld())
			{
				mapParams = new MetaworldMapParams(MetaworldEntryMode.None);
			}
			else
			{
				mapParams = new MetaworldMapParams(
					_isSkipped ? MetaworldEntryMode.SkipLevel : MetaworldEntryMode.None,
					new MetaworldMapParams.LastPlayedLevelData(_gameParams.Level));
			}
			
			ScenesManager_Legacy.LoadScene(_metaworldController.GetCurrentMetaworldSceneId(), mapParams);
		}
	}
}
