/*
 * Zenject signal with one int payload; MovesController fires it with the used-move total.
 */
using Zenject;

namespace Game_Legacy.Moves.Signals
{
    public class MovesDecreasedSignal : Signal<MovesDecreasedSignal, int>
    {

    }
}
