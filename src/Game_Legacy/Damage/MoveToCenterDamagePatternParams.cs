/*
 * Carries the nodes and the item they move toward.
 */
using System.Collections.Generic;

namespace Game_Legacy.Damage
{
    public class MoveToCenterDamagePatternParams : BaseDamagePatternParams
    {
        /// <summary>
        /// The selector passes the group's ItemChangedSuperType; null disables the movement step.
        /// </summary>
        public readonly BaseItem Center;
        
        public MoveToCenterDamagePatternParams(List<DestroyNode> nodes, BaseItem center)
        {
            Nodes = nodes;
            Center = center;
        }
    }
}
