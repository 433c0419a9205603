/*
 * Parameters for the line patterns: the node list, plus the central item whose coordinate the
 * subclasses measure distance from.
 */
using System.Collections.Generic;

namespace Mitaro.TreasureHunters.Game.Damage
{
    public class LineFromCenterDamagePatternParams : BaseDamagePatternParams
    {
        public BaseItem CentralItem;

        public LineFromCenterDamagePatternParams(BaseItem centralItem, List<DestroyNode> nodes)
        {
            CentralItem = centralItem;
            Nodes = nodes;
        }
    }
}
