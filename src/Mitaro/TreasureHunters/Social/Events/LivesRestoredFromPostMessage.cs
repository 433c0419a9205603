/*
 * Carries how many lives a post message restored; the value is read-only after construction.
 */
namespace Mitaro.TreasureHunters.Social.Events
{
	public class LivesRestoredFromPostMessage
	{
		public LivesRestoredFromPostMessage(int count)
		{
			Count = count;
		}

		public int Count { get; private set; }
	}
}
