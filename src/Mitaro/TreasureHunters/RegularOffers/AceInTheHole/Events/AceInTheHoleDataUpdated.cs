/*
 * Empty marker event, published after the time-limited offer's data changes.
 */
namespace Mitaro.TreasureHunters.RegularOffers.AceInTheHole.Events
{
	public class AceInTheHoleDataUpdated
	{
	}
}
