/*
 * Treats every scene initialization as an app launch for the achievements handler, so it fires
 * once per initialized scene.
 */
using Scenes.Events;

namespace GPG.Achievements.EventHandlers
{
	public class SceneInitializedEventHandler : IEventHandler<SceneInitialized>
	{
		private readonly IAchievementsHandler _achievementsHandler;
		
		public SceneInitializedEventHandler(IAchievementsHandler achievementsHandler)
		{
			_achievementsHandler = achievementsHandler;
		}

		public void Handle(SceneInitialized eventMessage)
		{
			_achievementsHandler.UserLaunchedApp();
		}
	}
}
