/*
 * Line pattern params: the item the line spreads from, plus the nodes to damage.
 */
using System.Collections.Generic;

public class LineFromCenterDamagePatternParams : BaseDamagePatternParams
{
    public BaseItem CentralItem;
    
	public LineFromCenterDamagePatternParams(BaseItem centralItem, List<DestroyNode> nodes)
	{
        CentralItem = centralItem;
        Nodes = nodes;
	}
}
