/*
 * Zenject signal type whose single payload is the BaseItem concerned.
 */
namespace Game_Legacy.Signals
{
    public class TargetableItemClicked : Zenject.Signal<TargetableItemClicked, BaseItem>
    {
    }
}
