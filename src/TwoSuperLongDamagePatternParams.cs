/*
 * Carries the node list; TwoSuperLongDamagePattern reads Nodes[0] and Nodes[1] as the pair.
 */
using System.Collections.Generic;

public class TwoSuperLongDamagePatternParams : BaseDamagePatternParams
{
    public TwoSuperLongDamagePatternParams(List<DestroyNode>  nodes)
    {
        Nodes = nodes;
    }
}
