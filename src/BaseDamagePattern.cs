/*
 * Defines the base contract: each damage pattern applies its damage as a coroutine driven by a
 * params object.
 */
using System.Collections;

public abstract class BaseDamagePattern
{
	public abstract IEnumerator DealDamage(BaseDamagePatternParams @params);
}
