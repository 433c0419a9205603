/*
 * Item data that marks a cell as a bug item.
 */
using UnityEngine;

public class BugData: BaseItemData
{
	public BugData()
	{
		ItemType = ItemType.Bug;
	}
}
