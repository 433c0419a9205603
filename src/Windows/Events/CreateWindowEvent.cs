/*
 * Request to create a window of a given type, carrying the callback that receives the created
 * window; both values are fixed at construction.
 */
using System;

namespace Windows.Events
{
    public class CreateWindowEvent
    {
        public CreateWindowEvent(WindowType windowType, Action<BaseWindow> callback)
        {
            WindowType = windowType;
            Callback = callback;
        }

        public Action<BaseWindow> Callback { get; private set; }
        public WindowType WindowType { get; private set; }
    }
}
