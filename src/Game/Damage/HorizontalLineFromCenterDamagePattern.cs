using System.Collections.Generic;
using Game.Damage.Signals;
using UnityEngine;

namespace Game.Damage
{
	public class HorizontalLineFromCenterDamagePattern : LineFromCenterDamagePattern
	{
		#region Constructor

		public HorizontalLineFromCenterDamagePattern(LineExplosionPool factory, DamageNodeSignal.Trigger damageNodeSignal) : base(factory, damageNodeSignal) {}

		#endregion


		#region Overridden Methods

		protected override DestroyGroupType DestroyGroupType { get { return DestroyGroupType.HorizontalLineFromCenter; }}

		protected override List<NodesPair> GetPairsFromNodes()
		{
			var pairs = new List<NodesPair>();

			int centralItemIColumn = _params.CentralItem.Coords.I;

			// Offsets 0 to 8 are scanned; with the center at I = 4, offset 0 matches I = 4 and
			// offset 2 matches I = 2 or 6.
			for (int i = 0; i < 9; i++)
			{
				var nodesList = new List<DestroyNode>();

				foreach (var node in _params.Nodes)
				{
					BaseItem item = node.GetItem();

					if (item.Coords.I == centralItemIColumn - i || item.Coords.I == centralItemIColumn + i)
					{
						nodesList.Add(node);
					}
				}

				if (nodesList.Count > 0)
				{
					var pair = new NodesPair();
					// Only the first two matches in node order fill the pair; empty offsets add no
					// pair.
					pair.FirstNode = nodesList[0];

					if (nodesList.Count > 1)
					{
						pair.SecondNode = nodesList[1];
					}

					pairs.Add(pair);
				}
			}

			return pairs;
		}

		protected override void CreateEffect(BaseItem item)
		{
			var effect = _factory.GetInstance();
			effect.transform.position = item.transform.position.AddZ(-20);
			effect.Play(LineExplosionDirection.Horizontal, _factory.ReleaseInstance);
		}

		#endregion
	}
}
