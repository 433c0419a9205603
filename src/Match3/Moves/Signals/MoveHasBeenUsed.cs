using Zenject;

namespace Match3.Moves.Signals
{
    /// <summary>
    /// Fired when the player's move has been spent.
    /// </summary>
    public class MoveHasBeenUsed : Signal<MoveHasBeenUsed>
    {
    }
}
