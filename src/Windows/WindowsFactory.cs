using System;
using Utils;
using Utils.Factories;
using Utils.Extensions;
using Zenject;

namespace Windows
{
    public class WindowsFactory : Factory<Window, WindowsFactoryParams>
    {
        private static int _nextDepth;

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
            // Z comes from a depth that only grows while windows stay open (and restarts when none
            // are open), so each new window stacks in front of the previous ones.
            var openedCount = WindowsManager.GetOpenedWindowsCount();
            _nextDepth = openedCount == 0 ? 0 : Math.Max(openedCount, _nextDepth);
            window.transform.UnderTransform(parent).ToLocalPosition(new UnityEngine.Vector3(0f, 0f, WindowPositionCalculator.GetZ(_nextDepth++)));

            return window;
        }
    }
}
