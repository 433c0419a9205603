/*
 * Reports an achieved level to analytics only for first wins on normal levels. Repeat wins and
 * other level types are ignored.
 */
using Game.Task.Events;
using JetBrains.Annotations;

namespace FBAnalytics.EventHandlers
{
  [UsedImplicitly]
  public class UserWonLevelEventHandler : IEventHandler<UserWonLevel>
  {
    readonly FBAnalyticsController _fbAnalyticsController;

    public UserWonLevelEventHandler(FBAnalyticsController fbAnalyticsController)
    {
      _fbAnalyticsController = fbAnalyticsController;
    }

    public void Handle(UserWonLevel eventMessage)
    {
      if(eventMessage.LevelType == LevelType.Normal && eventMessage.EndBattleResult.IsFirstWin)
      {
        // Flattens season and level into one number, counting each season as 20 levels and adding
        // one: season 2, level 4 gives 2*20+4+1 = 45.
        var level = eventMessage.Season * 20 + eventMessage.Level + 1;

        _fbAnalyticsController.SendAchievedLevel(level);
      }
    }
  }
}
