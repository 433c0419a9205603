/*
 * Zenject signal that carries the scratch lottery Slot that was clicked.
 */
using Zenject;
namespace Windows.ScratchLottery.Slots
{
    public class SlotHasBeenClicked : Signal<SlotHasBeenClicked, Slot>
    {
    }
}
