using Zenject;

namespace Match3.ItemsMoving.Signals
{
    /// <summary>
    /// Fired when items start to fall or slide after a change of the field.
    /// </summary>
    public class ItemsMovingHasBeenStarted : Signal<ItemsMovingHasBeenStarted>
    {
    }
}
