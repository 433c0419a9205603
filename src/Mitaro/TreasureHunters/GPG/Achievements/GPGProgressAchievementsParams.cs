/*
 * Carries only the achievement type, for ReportProgress calls.
 */
namespace GPG.Achievements
{
    public class GPGProgressAchievementsParams : BaseAchievementsParams
    {
        public GPGProgressAchievementsParams(GPGAchievementType type) : base(type)
        {

        }
    }
}
