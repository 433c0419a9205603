/*
 * Binds the controller and its data holder as singletons, so every injected consumer shares one
 * saved data object.
 */
using Zenject;

namespace Mitaro.TreasureHunters.Windows.ScratchLottery
{
    public class ScratchLotteryInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<ScratchLotteryController>().ToSingle();
            Container.Bind<PlayerPrefsDataHolder<ScratchLotteryData>>().ToSingle();
        }
    }
}
