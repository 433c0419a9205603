/*
 * Carries the cross-explosion nodes; node 0 is where the explosion plays.
 */
using System.Collections.Generic;

namespace Game_Legacy.Damage
{
    public class CrossExplosionDamagePatternParams : BaseDamagePatternParams
    {
        public CrossExplosionDamagePatternParams(List<DestroyNode> nodes)
        {
            Nodes = nodes;
        }
    }
}
