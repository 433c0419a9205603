/*
 * Sends achievement progress through BaseAchievementsParams, by increment or by reported progress,
 * plus a parameterless StartSending.
 */
namespace GPG.Achievements
{
    public interface IAchievementsController
    {
        void IncrementAchievement(BaseAchievementsParams @params);

        void ReportProgress(BaseAchievementsParams @params);

        void StartSending();
    }
}
