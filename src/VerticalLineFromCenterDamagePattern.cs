/*
 * Groups a vertical line blast's nodes by their distance in J from the central item, so the base
 * LineFromCenterDamagePattern can hit both sides together, and plays a vertical effect per item.
 */
using System.Collections.Generic;

public class VerticalLineFromCenterDamagePattern : LineFromCenterDamagePattern
{
    public VerticalLineFromCenterDamagePattern(LineExplosionPool factory) : base(factory)
    {
    }


    /// <summary>
    /// For each offset from 0 to 8, collects the nodes whose item lies that far on either side. The
    /// first two matches form a pair: offset 0 gives the centre alone, and with centre J 4, offset
    /// 2 pairs J 2 with J 6. Offsets with no match add nothing.
    /// </summary>
    protected override List<NodesPair> GetPairsFromNodes()
    {
        List<LineFromCenterDamagePattern.NodesPair> nodesPairs = new List<NodesPair>();
        int centerCoordJ = _params.CentralItem.Coords.J;
        for (int offset = 0; offset < 9; offset++)
        {
            List<DestroyNode> nodes = new List<DestroyNode>();
            foreach (DestroyNode node in _params.Nodes)
            {
                BaseItem item = node.GetItem();
                if (item.Coords.J == centerCoordJ - offset || item.Coords.J == centerCoordJ + offset)
                    nodes.Add(node);
            }
            if (nodes.Count > 0)
            {
                NodesPair pair = new NodesPair();
                pair.FirstNode = nodes[0];
                if (nodes.Count > 1)
                    pair.SecondNode = nodes[1];
                nodesPairs.Add(pair);
            }
        }
        return nodesPairs;
    }


    protected override void CreateEffect(BaseItem item)
    {
        LineExplosion explosion = _factory.GetInstance();
        explosion.transform.position = item.transform.position.AddZ(-30f);
        // Passing the pool's ReleaseInstance lets the explosion return itself when it finishes.
        explosion.Play(LineExplosionDirection.Vertical, _factory.ReleaseInstance);
    }
}
