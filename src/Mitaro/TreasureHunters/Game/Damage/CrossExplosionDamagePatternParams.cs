/*
 * Parameters for the cross explosion pattern; it keeps a reference to the group's node list rather
 * than a copy.
 */
using System.Collections.Generic;

namespace Mitaro.TreasureHunters.Game.Damage
{
    public class CrossExplosionDamagePatternParams : BaseDamagePatternParams
    {
        public CrossExplosionDamagePatternParams(List<DestroyNode> nodes)
        {
            Nodes = nodes;
        }
    }
}
