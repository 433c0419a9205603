/*
 * Parameters for the top-down line pattern: just the node list.
 */
using System.Collections.Generic;

namespace Game.Damage
{
	public class LineTopDownDamagePatternParams : BaseDamagePatternParams
	{
		public LineTopDownDamagePatternParams(List<DestroyNode> nodes)
		{
			Nodes = nodes;
		}
	}
}
