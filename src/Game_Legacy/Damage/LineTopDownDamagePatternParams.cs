/*
 * Carries the nodes for the top-down line, already in damage order.
 */
using System.Collections.Generic;

namespace Game_Legacy.Damage
{
    public class LineTopDownDamagePatternParams : BaseDamagePatternParams
    {
        public LineTopDownDamagePatternParams(List<DestroyNode> nodes)
        {
            Nodes = nodes;
        }
    }
}
