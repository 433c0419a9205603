/*
 * Holds the cell the line starts from (typed as Cell) and the nodes to damage; the selector passes
 * the first node's cell.
 */
using System.Collections.Generic;
using Game_Legacy.GameField;

namespace Game_Legacy.Damage
{
    public class LineFromCenterDamagePatternParams : BaseDamagePatternParams
    {
        public Cell CentralItem;

        public LineFromCenterDamagePatternParams(Cell centralItem, List<DestroyNode> nodes)
        {
            CentralItem = centralItem;
            Nodes = nodes;
        }
    }
}
