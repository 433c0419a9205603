/*
 * Base parameters for a damage pattern: the nodes it will damage.
 */
using System.Collections.Generic;

namespace Game.Damage
{
	public abstract class BaseDamagePatternParams
	{
		public List<DestroyNode> Nodes = new List<DestroyNode>();
	}
}
