/*
 * Data-free message, published by CloudsArrow when it is clicked while shown.
 */
namespace Mitaro.TreasureHunters.Map.Clouds.Events
{
	public class CloudsArrowClicked
	{
	}
}
