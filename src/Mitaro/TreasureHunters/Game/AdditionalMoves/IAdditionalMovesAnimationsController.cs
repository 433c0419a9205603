/*
 * Exposes one animation as an IEnumerator so a Unity coroutine can run it frame by frame.
 */
using System.Collections;

namespace Mitaro.TreasureHunters.Game.AdditionalMoves
{
    public interface IAdditionalMovesAnimationsController
    {
        IEnumerator AnimationCoroutine();
    }
}
