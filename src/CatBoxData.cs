/*
 * Item data that marks a cell as a cat box.
 */
using UnityEngine;

public class CatBoxData: BaseItemData
{
	public CatBoxData()
	{
		ItemType = ItemType.CatBox;
	}
}
