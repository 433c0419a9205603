/*
 * Binds Device as one shared instance under its interfaces, so Zenject runs its Initialize.
 */
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters
{
  public class DeviceInstaller : MonoInstaller
  {
    public override void InstallBindings()
    {
      Container.BindAllInterfacesToSingle<Device>();
    }
  }
}
