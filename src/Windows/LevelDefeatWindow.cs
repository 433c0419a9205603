/*
 * Shown when a level is lost. It sets the title from the level number or paywall state, lists the
 * current task targets, forces real lives mode and sends a lose event. Restart needs at least one
 * life; otherwise it goes through a cross-promo banner or the lives window. Closing sends the
 * player to the paywall window for a season-0 paywall level and to the map in every other case.
 */
using UnityEngine;
using Zenject;
using CrossPromo;
using Game;
using Scenes;
using Language;

namespace Windows
{
	public class LevelDefeatWindow : BaseWindow
	{
		public TextMeshController WindowTitle;
		public TaskPanel TaskPanel;

		[Inject] SceneParamsRepository _sceneParamsRepository;
		[Inject] IScenesController _scenesController;
		[Inject] CrossPromoController _crossPromoController;
		[Inject] private readonly ITaskController _taskController;
		[Inject] private readonly IAnalyticsController _analyticsController;

		LevelDefeatWindowParams _params;
		GameParams _gameParams;

		public override void Initialize(BaseWindowParams @params)
		{
			base.Initialize(@params);
			_params = @params as LevelDefeatWindowParams;
            _gameParams = _sceneParamsRepository.GetParams<GameParams>(SceneId.Game);
            SoundController.Play(SoundType.WindowDefeat);
			
			// Marks the first paywall loss only while the free paywall hasn't been used.
			if (_gameParams.LevelType == LevelType.PayWall && !UserDataHolder.IsFreePaywallUsed())
			{
				UserDataHolder.SetIsFirstPaywallLoosed(true);
			}

			UpdateWindow();

            EventPublisher.Publish(new Events.GameEvents.RequestSwitchLivesMode(LivesMode.RealLives));

			SendAnalytics();
		}

		public override void OnClose()
		{
			base.OnClose();
		}

		private void SendAnalytics()
		{
			_analyticsController.SendLoseGameEvent(_taskController.CurrentTargets);
		}

		private void UpdateWindow()
		{
			// One-based display number: season 1, level 4 gives 1 * 20 + 4 + 1 = 25.
			var levelNumber = _gameParams.Season * 20 + _gameParams.Level + 1;
			switch (_gameParams.LevelType)
			{
				case LevelType.Normal:
					WindowTitle.SetText(string.Format( LanguageController.GetText(LangElement.LooseWindowTitle), levelNumber.ToString()));
					break;
				case LevelType.PayWall:
					WindowTitle.SetText(LangElement.LooseWindowTitleForPaywall);
					break;
				// Other level types keep whatever title the window already had.
				default:
					Debug.Log("No implementation for " + _gameParams.LevelType);
					break;
			}

			TaskPanel.Initialize(_taskController.CurrentTargets);
		}

		private void OpenLivesWindow()
		{
			_windowsController.OpenWindow(WindowType.Lives, new LivesWindowParams(LivesWindowCallReason.RestartGame));
		}

		private void RestartButtonClick()
		{
			if (UserDataHolder.GetLives () == 0)
			{
				// OpenLivesWindow is passed as the banner's callback. When no cached banner is
				// shown the call returns false and the lives window opens directly; in both cases
				// the method returns without restarting.
				if (!_crossPromoController.ShowCachedBanner(OpenLivesWindow, CrossPromoCallReason.BeforeLives))
				{
					OpenLivesWindow ();
				}

				return;
			}

			_windowsController.CloseWindow(WindowType.LevelDefeat, true);
			// A defeat reached through the exit window restarts as RestartButton; any other reason
			// counts as LifeLoose.
			var callType = _params.CallReason == LevelDefeatCallReason.Exit ? LevelStartCallType.RestartButton : LevelStartCallType.LifeLoose;
			_scenesController.RestartScene(new GameParams(_gameParams.Season, _gameParams.Level, _gameParams.LevelType, callType));
		}

		private void CloseWindowButtonClick()
		{
			if (_gameParams.Season == 0 && _gameParams.LevelType == LevelType.PayWall)
			{
				_windowsController.CloseWindow(WindowType.LevelDefeat, true);
				_windowsController.OpenWindow(WindowType.Paywall, new PaywallWindowParams(_gameParams.Season, PaywallWindowCallReason.FromDefeat));
			}
			else
			{
				_windowsController.CloseWindow(WindowType.LevelDefeat, true);
				_scenesController.LoadScene(SceneId.Map, new MapParams(MapEntryMode.None, SceneId.Game));
			}
		}
	}

	public class LevelDefeatWindowParams : BaseWindowParams
	{
		public LevelDefeatCallReason CallReason;

		public LevelDefeatWindowParams(LevelDefeatCallReason callReason)
		{
			CallReason = callReason;
		}
	}
}
