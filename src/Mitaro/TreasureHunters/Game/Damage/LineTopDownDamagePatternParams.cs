/*
 * Parameters for the top-down line pattern; it holds the group's node list as given.
 */
using System.Collections.Generic;

namespace Mitaro.TreasureHunters.Game.Damage
{
    public class LineTopDownDamagePatternParams : BaseDamagePatternParams
    {
        public LineTopDownDamagePatternParams(List<DestroyNode> nodes)
        {
            Nodes = nodes;
        }
    }
}
