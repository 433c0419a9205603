/*
 * Parameters for the two super-long pattern; nodes 0 and 1 are combined.
 */
using System.Collections.Generic;

namespace Game.Damage
{
	public class TwoSuperLongDamagePatternParams : BaseDamagePatternParams
	{
		public TwoSuperLongDamagePatternParams(List<DestroyNode> nodes)
		{
			Nodes = nodes;
		}
	}
}
