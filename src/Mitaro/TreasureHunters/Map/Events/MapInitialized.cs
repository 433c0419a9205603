/*
 * Data-free message handled by CreateInactiveWindowsWhenMapInitialized.
 */
namespace Mitaro.TreasureHunters.Map.Events
{
	public class MapInitialized
	{
	}
}
