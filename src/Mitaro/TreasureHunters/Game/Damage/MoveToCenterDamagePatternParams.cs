/*
 * Parameters for the move-to-centre pattern: the nodes to damage and the item they slide toward,
 * which may be null.
 */
using System.Collections.Generic;

namespace Mitaro.TreasureHunters.Game.Damage
{
    public class MoveToCenterDamagePatternParams : BaseDamagePatternParams
    {
        public BaseItem Center;

        public MoveToCenterDamagePatternParams(List<DestroyNode> nodes, BaseItem center)
        {
            Nodes = nodes;
            Center = center;
        }
    }
}
