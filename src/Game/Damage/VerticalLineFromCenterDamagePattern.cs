/*
 * Vertical line pattern: it groups the nodes into rings by how far their J coordinate lies from
 * the central item's, and plays a vertical line explosion on the center.
 */
using System.Collections.Generic;
using Game.Damage.Signals;
using UnityEngine;
using Zenject;

namespace Game.Damage
{
	public class VerticalLineFromCenterDamagePattern : LineFromCenterDamagePattern
	{
		#region Constructor

		public VerticalLineFromCenterDamagePattern(LineExplosionPool factory, DamageNodeSignal.Trigger damageNodeSignal) : base(factory, damageNodeSignal) {}

		#endregion


		#region Overridden Methods

		protected override DestroyGroupType DestroyGroupType { get { return DestroyGroupType.VerticalLineFromCenter; }}

		protected override List<NodesPair> GetPairsFromNodes()
		{
			var pairs = new List<NodesPair>();

			int centralItemJRow = _params.CentralItem.Coords.J;

			// Offsets 0 to 8 are scanned; with the center at J = 3, offset 0 matches J = 3 and
			// offset 1 matches J = 2 or 4.
			for (int i = 0; i < 9; i++)
			{
				var nodesList = new List<DestroyNode>();

				foreach (var node in _params.Nodes)
				{
					BaseItem item = node.GetItem();

					if (item.Coords.J == centralItemJRow - i || item.Coords.J == centralItemJRow + i)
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
			effect.transform.position = item.transform.position.AddZ(-30f);
			effect.Play(LineExplosionDirection.Vertical, _factory.ReleaseInstance);
		}

		#endregion
	}
}
