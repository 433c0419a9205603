/*
 * Parameters for the super-long pattern; node 0 is the super-long item.
 */
using System.Collections.Generic;

namespace Game.Damage
{
	public class SuperLongDamagePatternParams : BaseDamagePatternParams
	{
		public SuperLongDamagePatternParams(List<DestroyNode> nodes)
		{
			Nodes = nodes;
		}
	}
}
