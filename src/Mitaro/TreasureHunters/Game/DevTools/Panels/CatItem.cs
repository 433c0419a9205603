/*
 * Palette entry carrying the cat type used when cat blockers are placed.
 */
namespace Mitaro.TreasureHunters.Game.DevTools.Panels
{
	public class CatItem : Item
	{
		public CatType CatType;
	}
}
