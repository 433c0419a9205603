/*
 * Builds a window from a prefab found by its type name and hands the window's BaseWindow component
 * to the event's callback.
 */
using Windows.Events;
using Zenject;
using UnityEngine;

namespace Windows.EventHandlers
{
    public class CreateWindowEventHandler : IEventHandler<CreateWindowEvent>
    {
        private readonly IInstantiator _instantiator;

        public CreateWindowEventHandler(IInstantiator instantiator)
        {
            _instantiator = instantiator;
        }

        public void Handle(CreateWindowEvent eventMessage)
        {
            // For a type named X the path is X/XWindow, looked up under a Resources folder.
            var path = string.Format("{0}/{0}Window", eventMessage.WindowType);
            var windowPrefab = Resources.Load(path, typeof (GameObject)) as GameObject;
            // Going through the Zenject instantiator rather than Object.Instantiate injects
            // dependencies into the new object.
            var instGO = _instantiator.InstantiatePrefab(true,windowPrefab);
            eventMessage.Callback(instGO.GetComponent<BaseWindow>());
        }
    }
}
