/*
 * Move-to-centre params: the nodes plus the item they gather at, which may be null.
 */
using System.Collections.Generic;

public class MoveToCenterDamagePatternParams : BaseDamagePatternParams
{
	public BaseItem Center;
	
	public MoveToCenterDamagePatternParams(System.Collections.Generic.List<DestroyNode> nodes, BaseItem center)
	{
		Nodes = nodes;
		Center = center;
	}
}
