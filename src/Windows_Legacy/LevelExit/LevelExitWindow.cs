/*
 * Asks the player to confirm leaving a match-3 level. Initialize uses the regular image and
 * message for Normal and PayWall levels and the metaworld ones for any other type, then sends the
 * exit-screen analytics event with the current tasks. Exit closes this window and then reports a
 * loss with the Exit context to the tasks manager. Cancel only closes the window.
 */
using Analytics_Legacy.Main;
using CrossPromo;
using Game_Legacy.Tasks;
using Legacy;
using Scenes;
using Scenes_Legacy;
using UnityEngine;
using Windows_Legacy.LevelDefeat;
using Zenject;

namespace Windows_Legacy.LevelExit
{
	public class LevelExitWindow : BaseWindow
	{
		[Inject]
		private CrossPromoController _crossPromoController;
		[Inject] 
		private IMainAnalyticsController _mainAnalyticsController;
		[Inject]
		private ITasksManager _tasksManager;
		
		[SerializeField]
		private GameObject _image;
		[SerializeField]
		private GameObject _metaworldImage;
		[SerializeField]
		private TextMeshController _message;
		
		public override void Initialize(BaseWindowParams @params)
		{
			base.Initialize(@params);
			var gameParams = SceneParamsHolder.GetParams<Game_Legacy.GameParams>(SceneId.Match3);

			var isLevelVariant = gameParams.LevelType == LevelType.Normal || gameParams.LevelType == LevelType.PayWall;
			
			_image.SetActive(isLevelVariant);
			_metaworldImage.SetActive(!isLevelVariant);
			_message.SetText(isLevelVariant ? LocalizationStringId.ExitWindowMessage : LocalizationStringId.ExitMetaworldWindowMessage);
			
			_mainAnalyticsController.SendExitLevelScreenEvent(_tasksManager.Tasks);
			
			GetAnimator().Play("Default");
		}

		public override void OnClose()
		{
			base.OnClose();
		}

		private void ExitButtonClick()
		{
			WindowsManager.CloseWindow(WindowType.LevelExit);
			_tasksManager.LoseGame(LevelLoseContext.Exit);
		}

		private void CancelButtonClick()
		{
			WindowsManager.CloseWindow(WindowType.LevelExit);
		}
	}
}
