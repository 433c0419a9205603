/*
 * Window manager contract: open or close windows by WindowType, query whether they are open, close
 * or destroy all of them, and read scale and ratio values; CloseWindow's isOpenLastFromQueue
 * defaults to true.
 */
using Windows;

public interface IWindowsController
{
	void OpenWindow(WindowType windowType, BaseWindowParams @params = null);

	void CloseWindow(WindowType windowType, bool isOpenLastFromQueue = true);

	bool IsAnyWindowOpened();

	void CloseWindowsInstantly();

	void DestroyAllWindows();

	void OpenLastFromQueue();

	bool IsWindowOpened(WindowType windowType);

	float GetScaleForWindow();

	float GetRatioPercent();
}
