/*
 * Reports whether a wall post succeeded, along with the post data used; both fields remain
 * publicly writable after construction.
 */
namespace Mitaro.TreasureHunters.Social.Events
{
	public class PostWallFinishedEvent
	{
		public bool IsSuccess;
		public PostWallData PostWallData;

		public PostWallFinishedEvent(bool isSuccess, PostWallData postWallData)
		{
			IsSuccess = isSuccess;
			PostWallData = postWallData;
		}
	}
}
