/*
 * Confirmation window for leaving a level. Confirming logs the exit, closes the window and loses
 * the game with the Exit reason; cancelling only closes it.
 */
using UnityEngine;
using Zenject;

namespace Windows
{
	public class LevelExitWindow : BaseWindow
	{
		[Inject] CrossPromoController _crossPromoController;
		[Inject] private readonly IAnalyticsController _analyticsController;
		[Inject] private readonly ITaskController _taskController;

		public override void Initialize(BaseWindowParams @params)
		{
			base.Initialize(@params);
			_analyticsController.SendExitLevelScreenEvent(_taskController.CurrentTargets);
		}

		public override void OnClose()
		{
			base.OnClose();
		}

		private void ExitButtonClick()
		{
			_analyticsController.SendExitGameEvent(_taskController.CurrentTargets);

			_windowsController.CloseWindow(WindowType.LevelExit, true);
			// Exit is the LevelDefeatCallReason value that LevelDefeatWindow checks to choose a
			// RestartButton start type.
			_taskController.LoseGame(LevelDefeatCallReason.Exit);
		}

		private void CancelButtonClick()
		{
			_windowsController.CloseWindow(WindowType.LevelExit, true);
		}
	}
}
