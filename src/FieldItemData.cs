/*
 * Pairs an item type with a Package flag, copied by value as a struct.
 */
using Game;

public struct FieldItemData
{
	public ItemType Type;
	public bool Package;
}
