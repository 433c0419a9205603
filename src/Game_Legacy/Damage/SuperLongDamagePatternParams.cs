/*
 * Carries the nodes; node 0 is the super item the fireballs start from.
 */
using System.Collections.Generic;

namespace Game_Legacy.Damage
{
    public class SuperLongDamagePatternParams : BaseDamagePatternParams
    {
        public SuperLongDamagePatternParams(List<DestroyNode> nodes)
        {
            Nodes = nodes;
        }
    }
}
