using Zenject;
using Match3.Items;

namespace Scenes.Match3.Items.Signals
{
    /// <summary>
    /// Fired with an item that has left the field after damage.
    /// </summary>
    public class ItemHasBeenDestroyed : Signal<ItemHasBeenDestroyed, IItem>
    {
    }
}
