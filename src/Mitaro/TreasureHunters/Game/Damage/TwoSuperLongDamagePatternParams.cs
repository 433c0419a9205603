/*
 * Parameters for the two super long pattern; the first two nodes are the sources and the rest are
 * fireball targets.
 */
using System.Collections.Generic;

namespace Mitaro.TreasureHunters.Game.Damage
{
    public class TwoSuperLongDamagePatternParams : BaseDamagePatternParams
    {
        public TwoSuperLongDamagePatternParams(List<DestroyNode> nodes)
        {
            Nodes = nodes;
        }
    }
}
