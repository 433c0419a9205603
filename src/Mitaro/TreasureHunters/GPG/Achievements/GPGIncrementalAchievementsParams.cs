/*
 * Carries an achievement type plus the number of steps to add to it.
 */
namespace GPG.Achievements
{
    public class GPGIncrementalAchievementsParams : BaseAchievementsParams
    {
        public int Count;

        public GPGIncrementalAchievementsParams(GPGAchievementType type, int count) : base(type)
        {
            Count = count;
        }
    }
}
