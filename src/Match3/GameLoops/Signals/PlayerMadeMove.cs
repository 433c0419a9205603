using Zenject;

namespace Match3.GameLoops.Signals
{
    /// <summary>
    /// Fired when the player has made a move on the field.
    /// </summary>
    public class PlayerMadeMove : Signal<PlayerMadeMove>
    {
    }
}
