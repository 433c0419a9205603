/*
 * Base parameter object holding the list of destroy nodes a pattern damages.
 */
using System.Collections.Generic;

namespace Mitaro.TreasureHunters.Game.Damage
{
    public abstract class BaseDamagePatternParams
    {
        public List<DestroyNode> Nodes = new List<DestroyNode>();
    }
}
