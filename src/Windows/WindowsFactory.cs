using System;
using Utils;
using Utils.Factories;
using Utils.Extensions;
using Zenject;

namespace Windows
{
    public class WindowsFactory : Factory<Window, WindowsFactoryParams>
    {
        public WindowsFactory(DiContainer container)
            : base(container)
        { }

        /// <summary>
        /// Params are required because the window id picks which bound window to resolve.
        /// </summary>
        public override Window Create(WindowsFactoryParams @params = null)
        {
            if (@params == null) throw new Exception("null params in windows factory");

            var window = _container.ResolveId<Window>(@params.WindowId);
            var parent = TaggedObjects.GetObjectWithId("WindowsParent").transform;
            // Z comes from the count of open windows, so each new window stacks in front of the
            // previous ones.
            window.transform.UnderTransform(parent).ToLocalPosition(new UnityEngine.Vector3(0f, 0f, WindowPositionCalculator.GetZ(WindowsManager.GetOpenedWindowsCount())));

            return window;
        }
    }
}
