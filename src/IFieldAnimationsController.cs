/*
 * Exposes the field animation as one IEnumerator, to run as a coroutine.
 */
using System.Collections;

public interface IFieldAnimationsController
{
	IEnumerator AnimationCoroutine();
}
