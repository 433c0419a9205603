/*
 * Abstract damage pattern whose DealDamage returns a coroutine driven by a parameter object.
 */
using System.Collections;

namespace Game_Legacy.Damage
{
    public abstract class BaseDamagePattern
    {
        public abstract IEnumerator DealDamage(BaseDamagePatternParams @params);
    }
}
