/*
 * Zenject signal that carries the SeasonSlot that was tapped.
 */
using Zenject;
namespace Windows.SeasonsList.Slots.Signals
{
    public class SlotHasBeenClicked : Signal<SlotHasBeenClicked, SeasonSlot>
    {
    }
}
