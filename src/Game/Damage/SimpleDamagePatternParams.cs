/*
 * Parameters for the simple pattern: only the nodes to damage.
 */
using System.Collections.Generic;

namespace Game.Damage
{
	public class SimpleDamagePatternParams : BaseDamagePatternParams
	{
		public SimpleDamagePatternParams(List<DestroyNode> nodes)
		{
			Nodes = nodes;
		}
	}
}
