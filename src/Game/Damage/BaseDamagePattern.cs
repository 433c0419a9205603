/*
 * Base for damage patterns, each run as a coroutine over its parameters.
 */
using System.Collections;

namespace Game.Damage
{
	public abstract class BaseDamagePattern
	{
		public abstract IEnumerator DealDamage(BaseDamagePatternParams @params);
	}
}
