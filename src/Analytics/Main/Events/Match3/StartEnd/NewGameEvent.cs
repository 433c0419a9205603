/*
 * Builds the start-game event for a new level from the current match-3 scene parameters. It
 * records the season (one-based, classic world only), the packed level targets and the flame
 * marker for x2 mode.
 */
using Analytics.Main.Events.Match3.Components;
using Match3;
using Match3.Worlds;
using Match3.Worlds.LevelInfo.ClassicWorld;
using Scenes;

namespace Analytics.Main.Events.Match3.StartEnd
{
    public class NewGameEvent : MainAnalyticsEvent
    {
        public NewGameEvent()
        {
            EventId = "2.3";
            EventName = "new game";
            EventCategory = "start game";
            Screen = "level";

            var match3Params = ScenesManager.GetSceneParams<Match3Params>(SceneId.Match3);
            if (match3Params.LevelInfo.LevelWorld == LevelWorld.Classic)
                Value5 = ((ClassicWorldLevelInfo)match3Params.LevelInfo).SeasonNumber + 1;

            Value6 = LevelTargetGetter.Get(match3Params.LevelModel.Tasks.LevelTasks);
            // Text1 is flame in x2 mode and empty otherwise.
            Text1 = match3Params.IsX2Mode ? "flame" : string.Empty;
        }
    }
}
