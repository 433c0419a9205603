/*
 * Simple params hold only the node list, stored as given.
 */
using System.Collections.Generic;

public class SimpleDamagePatternParams : BaseDamagePatternParams
{
    public SimpleDamagePatternParams(System.Collections.Generic.List<DestroyNode> nodes)
	{
        Nodes = nodes;
	}
}
