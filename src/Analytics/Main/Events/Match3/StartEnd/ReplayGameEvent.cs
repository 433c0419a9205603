/*
 * Builds the start-game event for replaying a level from the current match-3 scene parameters and
 * saved progress. It adds the completion flag, the try count and a label for where the replay
 * began.
 */
using Analytics.Main.Events.Match3.Components;
using Match3;
using Match3.Worlds;
using Match3.Worlds.LevelInfo.ClassicWorld;
using Models;
using Scenes;

namespace Analytics.Main.Events.Match3.StartEnd
{
    public class ReplayGameEvent : MainAnalyticsEvent
    {
        public ReplayGameEvent()
        {
            EventId = "2.4";
            EventName = "replay game";
            EventCategory = "start game";
            Screen = "level";

            var match3Params = ScenesManager.GetSceneParams<Match3Params>(SceneId.Match3);
            if (match3Params.LevelInfo.LevelWorld == LevelWorld.Classic)
                Value5 = ((ClassicWorldLevelInfo)match3Params.LevelInfo).SeasonNumber + 1;

            Value6 = LevelTargetGetter.Get(match3Params.LevelModel.Tasks.LevelTasks);

            var progress = Model.Root.Player.Progress.GetLevel(match3Params.LevelInfo);
            // Value2 is 1 if the level was already completed, else 0.
            Value2 = progress.IsCompleted ? 1 : 0;
            EventCount = progress.LevelTryCount;
            Text1 = match3Params.IsX2Mode ? "flame" : string.Empty;

            // Classic means a replay from the map, and Exit, Defeat and Win mean after leaving,
            // losing or winning; any other origin is logged and leaves the label unset.
            switch (match3Params.Origin)
            {
                case Match3Origin.Classic:
                    EventLabel = "replay from map";
                    break;
                case Match3Origin.Exit:
                    EventLabel = "replay after level exit";
                    break;
                case Match3Origin.Defeat:
                    EventLabel = "replay after lose game";
                    break;
                case Match3Origin.Win:
                    EventLabel = "replay after win game";
                    break;
                default:
                    Log.Info("cant find implementation for " + match3Params.Origin, LogContext.Default);
                    break;
            }
        }
    }
}
