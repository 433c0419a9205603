/*
 * Builds a window on request. It loads the prefab from Resources at a path built from the window
 * type, instantiates it through the injector, and hands the prefab's BaseWindow component to the
 * event's callback.
 */
using Mitaro.TreasureHunters.Windows.Events;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Windows.EventHandlers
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
      // The type name is used twice in the path: WindowType.Ad gives Ad/AdWindow.
      var path = string.Format("{0}/{0}Window", eventMessage.WindowType);
      var prefab = Resources.Load(path, typeof (GameObject)) as GameObject;
      var go = _instantiator.InstantiatePrefab(true, prefab);
      eventMessage.Callback(go.GetComponent<BaseWindow>());
    }
  }
}
