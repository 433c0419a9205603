/*
 * Parameters for the cross explosion pattern; only the node list is carried.
 */
using System.Collections.Generic;

namespace Game.Damage
{
	public class CrossExplosionDamagePatternParams : BaseDamagePatternParams
	{
		public CrossExplosionDamagePatternParams(List<DestroyNode> nodes)
		{
			Nodes = nodes;
		}
	}
}
