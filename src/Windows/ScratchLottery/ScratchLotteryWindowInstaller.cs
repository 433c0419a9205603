/*
 * Installs the scratch lottery window's sub-container and adds the slot click signal through
 * SlotsInstaller after the base window bindings.
 */
using Zenject;
using Windows.ScratchLottery.Slots;

namespace Windows.ScratchLottery
{
    public class ScratchLotteryWindowInstaller : WindowInstaller<ScratchLotteryWindowInstaller>
    {
        protected override WindowId WindowId => WindowId.ScratchLottery;

        protected override void BindSubContainer(DiContainer subContainer)
        {
            base.BindSubContainer(subContainer);

            SlotsInstaller.Install(subContainer);
        }
    }
}
