using Zenject;
using Match3.Items;

namespace Scenes.Match3.Items.Signals
{
    /// <summary>
    /// Asks for an item to go back to the items pool.
    /// </summary>
    public class ReleaseItem : Signal<ReleaseItem, IItem>
    {
    }
}
