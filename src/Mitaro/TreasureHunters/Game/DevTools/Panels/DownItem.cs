/*
 * Palette entry carrying the DownItemType given to placed down-item data.
 */
namespace Mitaro.TreasureHunters.Game.DevTools.Panels
{
	public class DownItem : Item
	{
		public DownItemType DownItemType;
	}
}
