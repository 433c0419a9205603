/*
 * Palette entry carrying a level, read when placing levelled items.
 */
namespace Mitaro.TreasureHunters.Game.DevTools.Panels
{
	public class LevelableItem : Item
	{
		public int Level;
	}
}
