/*
 * Opens, closes and queries windows by WindowType. CloseWindow defaults isOpenLastFromQueue to
 * true and destroy to false, so calling CloseWindow(type) alone uses both defaults.
 */
namespace Mitaro.TreasureHunters.Windows {
	public interface IWindowsController {
		void CreateInactiveWindow (WindowType windowType);
		void OpenWindow (WindowType windowType, BaseWindowParams @params = null);
		void CloseWindow (WindowType windowType, bool isOpenLastFromQueue = true, bool destroy = false);
		bool IsAnyWindowOpened ();
		void CloseWindowsInstantly ();
		void DestroyAllWindows ();
		void OpenLastFromQueue ();
		bool IsWindowOpened (WindowType windowType);
		float GetScaleForWindow ();
		float GetRatioPercent ();
	}
}
