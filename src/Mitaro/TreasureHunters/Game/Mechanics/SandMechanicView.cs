/*
 * Holds the item-type lists SandMechanic uses: the items sand may cover and the existing blockers
 * that still allow it. NonSerialized keeps Unity from overriding them from the scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game.Mechanics
{
	public class SandMechanicView : MonoBehaviour
	{
		[NonSerialized] public List<ItemType> AvailableMainItems =
			new List<ItemType>()
			{
				ItemType.Tile,
				ItemType.DownItem,
				ItemType.Rune,
				ItemType.Spirit,
				ItemType.Owl,
				ItemType.Medallion
			};
		
		[NonSerialized] public List<ItemType> AvailableLockItems =
			new List<ItemType>()
			{
				ItemType.Cat,
				ItemType.Chain,
			};
		}
}
