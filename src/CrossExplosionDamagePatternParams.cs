/*
 * Cross explosion params hold only the node list, stored as given.
 */
using System.Collections.Generic;

public class CrossExplosionDamagePatternParams : BaseDamagePatternParams
{
	public CrossExplosionDamagePatternParams(List<DestroyNode> nodes)
	{
		Nodes = nodes;
	}
}
