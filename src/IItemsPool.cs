/*
 * Item pool: GetItem takes an initialization type, while GetItemAndSetPosition takes a world
 * position instead; ReleaseItem hands an item back.
 */
using UnityEngine;
using Game;

public interface IItemsPool
{
	bool AppearNewItems
	{
		get;
		set;
	}

	BaseItem GetItem(ItemType itemType, BaseItemData data, ItemCoords coords, ItemInitializationType initializationType);

	BaseItem GetItemAndSetPosition(ItemType itemType, BaseItemData data, ItemCoords coords, Vector3 position);

	void ReleaseItem(BaseItem item);
}
