/*
 * Parameters for line patterns: the nodes to damage plus the central item the line spreads from.
 */
using System.Collections.Generic;

namespace Game.Damage
{
	public class LineFromCenterDamagePatternParams : BaseDamagePatternParams
	{
		#region Constructor

		public LineFromCenterDamagePatternParams(BaseItem centralItem, List<DestroyNode> nodes)
		{
			CentralItem = centralItem;
			Nodes = nodes;
		}

		#endregion

		
		public BaseItem CentralItem;
	}
}
