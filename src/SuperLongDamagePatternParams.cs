/*
 * Carries the node list; SuperLongDamagePattern treats Nodes[0] as the source item.
 */
using System.Collections.Generic;

public class SuperLongDamagePatternParams : BaseDamagePatternParams
{
    public SuperLongDamagePatternParams(List<DestroyNode>  nodes)
    {
        Nodes = nodes;
    }
}
