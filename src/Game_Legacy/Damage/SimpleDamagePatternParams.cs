/*
 * Carries the nodes for simple, simultaneous damage.
 */
using System.Collections.Generic;

namespace Game_Legacy.Damage
{
    public class SimpleDamagePatternParams : BaseDamagePatternParams
    {
        public SimpleDamagePatternParams(List<DestroyNode> nodes)
        {
            Nodes = nodes;
        }
    }
}
