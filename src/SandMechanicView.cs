using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Rules for SandMechanic: main item types sand may cover, and blocker types that may already sit
/// on a target cell.
/// </summary>
public class SandMechanicView : MonoBehaviour
{
	[System.NonSerialized]
	public List<ItemType> AvailableMainItems = new List<ItemType>
	{
		ItemType.Tile, ItemType.DownItem, ItemType.Rune, ItemType.Spirit, ItemType.Owl,
		ItemType.Medallion
	};

	[System.NonSerialized]
	public List<ItemType> AvailableLockItems = new List<ItemType>
	{
		ItemType.Cat, ItemType.Chain
	};
}
