/*
 * Event with no payload that marks a use of the Single bonus.
 */
namespace Events.GameEvents
{
	public class SingleBonusUsedEvent
	{
		public SingleBonusUsedEvent()
		{
		}
	}
}
