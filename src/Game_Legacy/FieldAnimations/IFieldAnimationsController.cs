/*
 * One field animation coroutine, advancing only while the caller iterates it.
 */
using System.Collections;

namespace Game_Legacy.FieldAnimations
{
    public interface IFieldAnimationsController
    {
        IEnumerator AnimationCoroutine();
    }
}
