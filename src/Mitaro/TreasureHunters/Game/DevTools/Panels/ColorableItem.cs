/*
 * Palette entry carrying a colour, used for tiles, owls and parrots.
 */
namespace Mitaro.TreasureHunters.Game.DevTools.Panels
{
	public class ColorableItem : Item
	{
		public ItemColor Color;
	}
}
