/*
 * Registers CoinsController as a single instance for its interfaces, plus one shared coins data
 * holder.
 */
using Zenject;

namespace Coins
{
  public class CoinsInstaller : MonoInstaller
  {
    public override void InstallBindings()
    {
      Container.BindAllInterfacesToSingle<CoinsController>();

      Container.Bind<PlayerPrefsDataHolder<CoinsData>>().ToSingle();
    }
  }
}
