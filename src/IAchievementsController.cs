/*
 * Contract for logging in and for sending achievement increments or progress, each driven by a
 * params object.
 */
using Facebook.Unity;
using GPG;
using GPG.Achievements;

public interface IAchievementsController
{
    void LoginAtStartOrUnpause();

    void Login(BaseLoginParams @params);

    void IncrementAchievement(BaseAchievementsParams @params);

    void ReportProgress(BaseAchievementsParams @params);
}
