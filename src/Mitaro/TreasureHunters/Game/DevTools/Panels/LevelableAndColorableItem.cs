/*
 * Levelled palette entry that also carries a colour, used for bombs and spirits.
 */
namespace Mitaro.TreasureHunters.Game.DevTools.Panels
{
	public class LevelableAndColorableItem : LevelableItem
	{
		public ItemColor Color;
	}
}
