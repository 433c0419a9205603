using Zenject;
using Match3.Items;

namespace Match3.Damage.Signals
{
    /// <summary>
    /// Fired with an item that has left the field after damage.
    /// </summary>
    public class ItemHasBeenDestroyed : Signal<ItemHasBeenDestroyed, IItem>
    {
    }
}
