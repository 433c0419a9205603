/*
 * An IEvent whose only data is the string key passed to its constructor.
 */
using Game_Legacy.Mechanics.Events;

namespace Game_Legacy.Mechanics.Events.StoneEater
{
	public class StoneEaterShowedTask : IEvent
	{
		public string Key;

		public StoneEaterShowedTask( string key )
		{
			Key = key;
		}
	}
}
