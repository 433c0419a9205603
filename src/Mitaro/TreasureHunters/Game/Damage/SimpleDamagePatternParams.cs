/*
 * Parameters for the simple pattern; it holds the group's node list as given.
 */
using System.Collections.Generic;

namespace Mitaro.TreasureHunters.Game.Damage
{
    public class SimpleDamagePatternParams : BaseDamagePatternParams
    {
        public SimpleDamagePatternParams(List<DestroyNode> nodes)
        {
            Nodes = nodes;
        }
    }
}
