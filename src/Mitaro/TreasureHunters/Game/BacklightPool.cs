/*
 * Pool of Backlight instances; it adds no members to its BasePool base.
 */
namespace Mitaro.TreasureHunters.Game
{
	public class BacklightPool : BasePool<Backlight>
	{
		
	}
}
