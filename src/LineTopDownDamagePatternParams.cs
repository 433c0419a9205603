/*
 * Top-down line params hold only the node list, stored as given.
 */
using System.Collections.Generic;

public class LineTopDownDamagePatternParams : BaseDamagePatternParams
{
	public LineTopDownDamagePatternParams(List<DestroyNode> nodes)
	{
		Nodes = nodes;
	}
}
