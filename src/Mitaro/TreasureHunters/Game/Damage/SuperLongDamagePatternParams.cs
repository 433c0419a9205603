/*
 * Parameters for the super long pattern; the first node is the source item and the rest are
 * fireball targets.
 */
using System.Collections.Generic;

namespace Mitaro.TreasureHunters.Game.Damage
{
    public class SuperLongDamagePatternParams : BaseDamagePatternParams
    {
        public SuperLongDamagePatternParams(List<DestroyNode> nodes)
        {
            Nodes = nodes;
        }
    }
}
