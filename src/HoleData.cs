/*
 * Item data that marks a cell as a hole.
 */
using UnityEngine;
using Game;

public class HoleData: BaseItemData
{
	public HoleData()
	{
		ItemType = ItemType.Hole;
	}
}
