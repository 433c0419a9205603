/*
 * Groups nodes into pairs at equal column distance from the central item, nearest first, and plays
 * a horizontal line explosion on the centre.
 */
using System.Collections.Generic;
using Events.GameEvents;

public class HorizontalLineFromCenterDamagePattern : LineFromCenterDamagePattern
{
	public HorizontalLineFromCenterDamagePattern(LineExplosionPool factory) : base(factory) {}

	protected override List<NodesPair> GetPairsFromNodes()
	{
		var pairs = new List<NodesPair>();
		var column = _params.CentralItem.Coords.I;

		// Distances 0 to 8 are scanned. At i = 0 both tests match the centre's column. For
		// example, with the centre at I = 4 and i = 2, the pair takes nodes at I = 2 and I = 6.
		for (var i = 0; i < 9; i ++)
		{
			var tempNodes = new List<DestroyNode>();
			foreach (var node in _params.Nodes)
			{
				var item = node.GetItem();
				if (item.Coords.I == column - i || item.Coords.I == column + i) tempNodes.Add(node);
			}

			if (tempNodes.Count > 0)
			{
				var pair = new NodesPair();
				pair.FirstNode = tempNodes[0];
				// Only the first two matches at a distance are kept; a single match leaves
				// SecondNode null.
				if (tempNodes.Count > 1) pair.SecondNode = tempNodes[1];
				pairs.Add(pair);
			}
		}

		return pairs;
	}
	
	protected override void CreateEffect(BaseItem item)
	{
		var instance = _factory.GetInstance();
		instance.transform.position = item.transform.position.AddZ(-20);
		instance.Play(LineExplosionDirection.Horizontal, _factory.ReleaseInstance);
	}
}
