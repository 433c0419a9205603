/*
 * Tells the achievements handler about a wall post only when posting succeeded; failed posts are
 * ignored and no count is passed.
 */
using Social.Events;

namespace GPG.Achievements.EventHandlers
{
	public class PostWallFinishedEventHandler : IEventHandler<PostWallFinishedEvent>
	{
		private readonly IAchievementsHandler _achievementsHandler;
		
		public PostWallFinishedEventHandler(IAchievementsHandler achievementsHandler)
		{
			_achievementsHandler = achievementsHandler;
		}

		public void Handle(PostWallFinishedEvent eventMessage)
		{
			if (eventMessage.IsSuccess)
			{
				_achievementsHandler.UserSentPostWall();
			}
		}
	}
}
