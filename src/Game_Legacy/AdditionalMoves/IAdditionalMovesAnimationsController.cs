/*
 * Returns the extra-moves animation as an IEnumerator, which only advances while the caller
 * iterates it, for example as a Unity coroutine.
 */
using System.Collections;

namespace Game_Legacy.AdditionalMoves
{
    public interface IAdditionalMovesAnimationsController
    {
        IEnumerator AnimationCoroutine();
    }
}
