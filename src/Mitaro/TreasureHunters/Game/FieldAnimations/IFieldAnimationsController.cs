/*
 * Exposes the field animation as an IEnumerator for a Unity coroutine.
 */
using System.Collections;

namespace Mitaro.TreasureHunters.Game.FieldAnimations
{
    public interface IFieldAnimationsController
    {
        IEnumerator AnimationCoroutine();
    }
}
