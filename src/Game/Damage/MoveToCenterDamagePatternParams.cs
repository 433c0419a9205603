/*
 * Parameters for the move-to-center pattern: nodes to damage and the item they gather at.
 */
using System.Collections.Generic;

namespace Game.Damage
{
	public class MoveToCenterDamagePatternParams : BaseDamagePatternParams
	{
		#region Constructor

		public MoveToCenterDamagePatternParams(List<DestroyNode> nodes, BaseItem center)
		{
			Nodes = nodes;
			Center = center;
		}

		#endregion
		
		
		public BaseItem Center;
	}
}
