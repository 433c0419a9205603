/*
 * Holds the callback that the portal tutorial window invokes after it has closed.
 */
using System;

namespace Windows.PortalTutorial
{
    public class PortalTutorialWindowParams : IWindowParams
    {
        public readonly Action OnClose;

        public PortalTutorialWindowParams(Action onClose)
        {
            OnClose = onClose;
        }
    }
}
