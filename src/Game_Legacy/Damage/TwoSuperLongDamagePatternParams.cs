using System.Collections.Generic;

namespace Game_Legacy.Damage
{
    public class TwoSuperLongDamagePatternParams : BaseDamagePatternParams
    {
        public TwoSuperLongDamagePatternParams(List<DestroyNode> nodes)
        {
            Nodes = nodes;
        }
    }
}
