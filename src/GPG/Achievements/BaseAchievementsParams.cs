/*
 * Base payload for a queued achievement update; Type selects the achievement id.
 */
namespace GPG.Achievements
{
	public class BaseAchievementsParams
	{
		public GPGAchievementType Type;

		public BaseAchievementsParams(GPGAchievementType type)
		{
			Type = type;
		}
	}
}
