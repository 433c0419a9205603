/*
 * Item data for a colored item, holding its color and whether it can form combinations.
 */
using Game;
public class ColoredItemData: BaseItemData
{
	public ItemColor Color;
	public bool CanMakeCombination;

	public ColoredItemData(ItemColor color, bool canMakeCombination)
	{
		Color = color;
		CanMakeCombination = canMakeCombination;
	}
}
