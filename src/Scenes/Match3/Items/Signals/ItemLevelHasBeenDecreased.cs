using Zenject;

namespace Scenes.Match3.Items.Signals
{
    /// <summary>
    /// Fired when a layered item (a dragon, a parrot) has lost a level.
    /// </summary>
    public class ItemLevelHasBeenDecreased : Signal<ItemLevelHasBeenDecreased>
    {
    }
}
