/*
 * Shows the defeat window for a regular match-3 level and routes the player to a restart, the
 * lives window, the paywall, the level editor or the map. Initialize keeps the loss reason and the
 * Match3 scene's GameParams, plays the defeat sound, builds the UI and switches the lives display
 * to Real mode. Every button handler decides from those stored GameParams.
 */
using Analytics_Legacy.Main;
using Analytics_Legacy.Main.Events;
using CrossPromo;
using GameStart.Events;
using Legacy;
using Lives;
using Map_Legacy;
using Scenes;
using Scenes_Legacy;
using Sounds;
using TopPanels.Lives;
using TopPanels.Lives.Events;
using UnityEngine;
using Windows_Legacy.Lives;
using Windows_Legacy.Paywall;
using Zenject;
using System;
using Languages;
using Game_Legacy;
using Game_Legacy.Tasks;
using Windows_Legacy.LevelDefeatMetaworldV2;

namespace Windows_Legacy.LevelDefeat
{
	/// <summary>
	/// Carries the loss context into the window. LevelDefeatMetaworldV2Window reads it too.
	/// </summary>
	public class LevelDefeatWindowParams : BaseWindowParams
	{
		public LevelLoseContext CallReason;

		public LevelDefeatWindowParams(LevelLoseContext callReason)
		{
			CallReason = callReason;
		}
	}

	public class LevelDefeatWindow : BaseWindow
	{
		[Inject] 
		private CrossPromoController _crossPromoController;
		[Inject]
		private ITasksManager _tasksManager;
		[Inject] 
		private ILivesController _livesController;

		[SerializeField]
		private GameObject[] _backgrounds;
		
		public TextMeshController WindowTitle;
		public TaskPanel TaskPanel;
		public GameObject DefaultGroup;
		public GameObject OverShuffleGroup;

		private LevelDefeatWindowParams _params;
		private GameParams _gameParams;

		public override void Initialize(BaseWindowParams @params)
		{
			base.Initialize(@params);
			_params = @params as LevelDefeatWindowParams;
			_gameParams = SceneParamsHolder.GetParams<GameParams>(SceneId.Match3);

			SoundsPlayer.Play(SoundId.LevelDefeat);
			
			SetUpWindow();
			EventPublisher.Publish(new SwitchLivesModeEvent(LivesMode.Real));
		}

		public override void OnClose()
		{
			base.OnClose();
		}

		private void SetUpWindow()
		{
			bool isDifficult = _tasksManager.IsDifficult();
			// Index 0 is the normal background and index 1 the difficult one, and exactly one is
			// active.
			_backgrounds[0].SetActive(!isDifficult);
			_backgrounds[1].SetActive(isDifficult);
			
			// For example, season 2 and zero-based level 4 give 2*20+4+1 = 45 in the title.
			int level = _gameParams.Season * 20 + _gameParams.Level + 1;
			switch (_gameParams.LevelType)
			{
				case LevelType.Normal:
					WindowTitle.SetText(String.Format(Localization.GetText(LocalizationStringId.LooseWindowTitle), level.ToString()));
					break;
				case LevelType.PayWall:
					WindowTitle.SetText(LocalizationStringId.LooseWindowTitleForPaywall);
					break;
				// Other level types keep whatever title was there and only log.
				default:
					Log.Info($"No implementation for {_gameParams.LevelType}", LogContext.Default);
					break;
			}

			// An OverShuffle loss gets its own group and animation and skips the task panel. Every
			// other reason shows the tasks.
			var isOverShuffle = _params.CallReason == LevelLoseContext.OverShuffle;
			DefaultGroup.SetActive(!isOverShuffle);
			OverShuffleGroup.SetActive(isOverShuffle);
			if (!isOverShuffle)
			{
				TaskPanel.Initialize(_tasksManager.Tasks);
			}
			GetAnimator().Play(isOverShuffle? "OverShuffle": "Default");
		}
		
		private void OpenLivesWindow()
		{
			WindowsManager.OpenWindow(WindowType.Lives, new LivesWindowParams(LivesWindowCallReason.RestartGame));
		}

		private void RestartButtonClick()
		{
			// Only Normal and PayWall levels check lives. With zero lives a cached cross-promo
			// banner is tried first, with OpenLivesWindow as its callback. When no banner shows,
			// the lives window opens directly. In both cases no restart is requested.
			if (_gameParams.LevelType == LevelType.Normal || _gameParams.LevelType == LevelType.PayWall)
			{
				if (_livesController.GetLivesCount() == 0)
				{
					if (!_crossPromoController.ShowCachedBanner(OpenLivesWindow, CrossPromoContext.BeforeLives))
					{
						OpenLivesWindow();
					}
					return;
				}
			}
			
			// Any loss reason other than Exit counts as a restart after a loss for the next start.
			LevelStartCallType callType = _params.CallReason != LevelLoseContext.Exit
				? LevelStartCallType.RestartAfterLose
				: LevelStartCallType.RestartAfterExit;
			EventPublisher.Publish(new GameStartRequired(
				new GameParams(_gameParams.Season, _gameParams.Level, _gameParams.LevelType, callType)));
		}	
		
		private void CloseWindowButtonClick()
		{
			// A season-0 paywall level closes this window and opens the paywall. Level-editor
			// levels return to the editor. All others load the map with the last-played level.
			if (_gameParams.Season == 0 && _gameParams.LevelType == LevelType.PayWall)
			{
				WindowsManager.CloseWindow(WindowType.LevelDefeat);
				WindowsManager.OpenWindow(WindowType.Paywall, new PaywallWindowParams(_gameParams.Season, PaywallWindowCallReason.FromDefeat));
			}
			else if (_gameParams.LevelType == LevelType.LevelEditor)
			{
				ScenesManager_Legacy.LoadScene(SceneId.LevelEditor);
			}
			else
			{
				ScenesManager_Legacy.LoadScene(SceneId.Map, new MapParams(MapEntryMode.None, SceneId.Match3, new MapParams.LastPlayedLevelData(_gameParams.Level, _gameParams.Season, _gameParams.LevelType)));
			}
		}
	}
}
