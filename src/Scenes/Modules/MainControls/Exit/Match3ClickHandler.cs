/*
 * Exit-button behaviour during a match-3 level: it opens the level exit window with the level's
 * info and passes the finalizer's Defeat method for the window to call.
 */
using Match3;
using Match3.Finalizing;
using Match3.ControlsLocking;
using Windows;
using Windows.Match3Exit;

namespace Scenes.Modules.MainControls.Exit
{
	public class Match3ClickHandler : IClickHandler
	{
		private readonly Finalizer _finalizer;

		public Match3ClickHandler(Finalizer finalizer)
		{
			_finalizer = finalizer;
		}

		public void Handle()
		{
			// Clicks are ignored while the board controls are locked.
			if ( ControlsLocker.IsLocked() ) return;

			Match3Params match3Params = ScenesManager.GetSceneParams<Match3Params>(SceneId.Match3);
			WindowsManager.OpenWindow(WindowId.Match3Exit, 
			                          new Match3ExitWindowParams(match3Params.LevelInfo, _finalizer.Defeat));
		}
	}
}
