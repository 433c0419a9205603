/*
 * Lets a caller attach an action that runs when the closing window is destroyed; with no window,
 * the action is dropped.
 */
using System;

namespace Windows
{
    public class ClosingWindowOperation
    {
        private readonly Window _window;

        public ClosingWindowOperation(Window window)
        {
            _window = window;
        }

        public void Then(Action action)
        {
            if (_window != null)
            {
                _window.SetOnCloseCallback(action);
            }
        }
    }
}
