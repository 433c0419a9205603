/*
 * Binds HelpsFactory as a single shared instance under its interfaces and its own type.
 */
using Zenject;

namespace Windows.Settings.Helps
{
  public class HelpsInstaller : Installer<HelpsInstaller>
  {
    public override void InstallBindings()
    {
      Container.BindInterfacesAndSelfTo<HelpsFactory>().AsSingle();
    }
  }
}
