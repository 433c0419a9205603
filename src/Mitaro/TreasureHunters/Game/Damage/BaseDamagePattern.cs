/*
 * Base type for damage patterns: one coroutine that takes a parameters object.
 */
using System.Collections;

namespace Mitaro.TreasureHunters.Game.Damage
{
    public abstract class BaseDamagePattern
    {
        public abstract IEnumerator DealDamage(BaseDamagePatternParams @params);
    }
}
