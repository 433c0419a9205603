/*
 * Registers CrossPromoController as a singleton both through its interfaces and under its own
 * type.
 */
using Zenject;

namespace CrossPromo
{
  public class CrossPromoInstaller : MonoInstaller
  {
    public override void InstallBindings()
    {
      Container.BindAllInterfacesToSingle<CrossPromoController>();

      Container.Bind<CrossPromoController>().ToSingle();
    }
  }
}
