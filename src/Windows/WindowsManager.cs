/*
 * Tracks open windows by id in a static dictionary and opens or closes them through static
 * methods, using the factory passed to the constructor. The constructor must run before
 * OpenWindow, because the static factory field is set only there. Opening an id that is already
 * open only logs a message. Closing returns a ClosingWindowOperation that wraps the window, or
 * wraps null when no window with that id was open.
 */
using System.Collections.Generic;
using Utils.Extensions;

namespace Windows
{
    public class WindowsManager
    {
        private static readonly Dictionary<WindowId, Window> _openedWindows = new Dictionary<WindowId, Window>();
        private static WindowsFactory _windowsFactory;

        public WindowsManager(WindowsFactory windowsFactory)
        {
            _windowsFactory = windowsFactory;
        }

        public static void OpenWindow(WindowId windowId, IWindowParams windowParams = null)
        {
            // At most one window exists per id, and repeated requests are dropped along with their
            // params.
            if (_openedWindows.ContainsKey(windowId))
            {
                Log.Info(
                    "windows manager already contains opened window {0}".FormatString(windowId),
                    LogContext.Windows);

                return;
            }

            var windowsFactoryParams = new WindowsFactoryParams(
                windowId);
            var window = _windowsFactory.Create(windowsFactoryParams);

            // The window is registered before Setup, so code running during Setup already sees it
            // as open.
            _openedWindows.Add(
                windowId,
                window);

            window.Setup(
                windowId,
                windowParams);
        }

        public static ClosingWindowOperation CloseWindow(WindowId windowId)
        {
            if (_openedWindows.ContainsKey(windowId) == false)
            {
                Log.Info(
                    $"windows manager doesnt have opened window with id {windowId}",
                    LogContext.Default);
                return new ClosingWindowOperation(null);
            }

            var window = _openedWindows[windowId];
            // The entry is removed before Teardown, so the same id can be opened again from within
            // Teardown.
            _openedWindows.Remove(windowId);
            window.Teardown();
            return new ClosingWindowOperation(window);
        }

        public static bool IsAnyWindowOpened()
        {
            return _openedWindows.Count > 0;
        }

        public static bool IsWindowOpened(WindowId windowId)
        {
            return _openedWindows.ContainsKey(windowId);
        }
        
        public static int GetOpenedWindowsCount()
        {
            return _openedWindows.Count;
        }
    }
}
