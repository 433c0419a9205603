/*
 * Zenject installer that binds the lottery controller and its PlayerPrefs data holder each as a
 * single shared instance.
 */
using Zenject;

namespace Windows.ScratchLottery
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
