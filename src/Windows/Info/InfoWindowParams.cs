/*
 * Parameters for InfoWindow: a window type value and an optional action that runs when the window
 * closes.
 */
using System;

namespace Windows.Info
{
    public class InfoWindowParams : BaseWindowParams
    {
        public InfoWindowType WindowType;
        public Action Callback;

        public InfoWindowParams(InfoWindowType windowType, Action callback)
        {
            WindowType = windowType;
            Callback = callback;
        }
    }
}
