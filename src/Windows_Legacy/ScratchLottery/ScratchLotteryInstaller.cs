/*
 * Binds ScratchLotteryController as one shared Zenject instance, so every injection gets the same
 * controller.
 */
using Zenject;

namespace Windows_Legacy.ScratchLottery
{
    public class ScratchLotteryInstaller : Installer<ScratchLotteryInstaller>
    {
        public override void InstallBindings()
        {
            Container.Bind<ScratchLotteryController>().ToSelf().AsSingle();
        }
    }
}
