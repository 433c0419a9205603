/*
 * Carries the WindowId that WindowsFactory uses to resolve the window instance.
 */
using Utils.Factories;

namespace Windows
{
    public class WindowsFactoryParams : IFactoryParams
    {
        public readonly WindowId WindowId;

        public WindowsFactoryParams(WindowId windowId)
        {
            WindowId = windowId;
        }
    }
}
