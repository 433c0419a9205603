/*
 * Handles WindowRequested by loading a Resources prefab named after the window type plus "Window"
 * (type Ad loads "AdWindow"). It instantiates the prefab through the Zenject instantiator and
 * hands the type and the new object to the request's callback.
 */
using Events.WindowsEvents;
using UnityEngine;
using Zenject;

namespace EventHandlers.WindowsEventHandlers
{
	public class CreateWindow :
		IEventHandler<WindowRequested>
	{
		private readonly IInstantiator _instantiator;

		public CreateWindow(IInstantiator instantiator)
		{
			_instantiator = instantiator;
		}

		public void Handle(WindowRequested eventMessage)
		{
			var path = $"{eventMessage.WindowType.ToString()}Window";
			var windowPrefab = Resources.Load(path, typeof(GameObject)) as GameObject;
			var windowGameObject = _instantiator.InstantiatePrefab(true, windowPrefab);

			eventMessage.Callback.Invoke(eventMessage.WindowType, windowGameObject);
		}
    }
}
