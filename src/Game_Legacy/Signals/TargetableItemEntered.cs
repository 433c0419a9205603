/*
 * Zenject signal type carrying one BaseItem as its payload.
 */
namespace Game_Legacy.Signals
{
    public class TargetableItemEntered : Zenject.Signal<TargetableItemEntered, BaseItem>
    {
    }
}
