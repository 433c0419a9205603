using Zenject;
using Match3.Items;

namespace Match3.ItemsGenerating.Signals
{
    /// <summary>
    /// Fired with each item generated into the field during play.
    /// </summary>
    public class ItemHasBeenGenerated : Signal<ItemHasBeenGenerated, IItem>
    {
    }
}
