/*
 * Starts replay playback once the field exists: on FieldInitializedEvent it calls Play, after
 * which the replay player begins dispatching recorded actions.
 */
using Mitaro.TreasureHunters.Game.Game.Events;

namespace Mitaro.TreasureHunters.Game.Replay.EventHandlers
{
    public class StartReplayWhenFieldInitialized : IEventHandler<FieldInitializedEvent>
    {
        private readonly IReplayPlayer _replayPlayer;

        public StartReplayWhenFieldInitialized(IReplayPlayer replayPlayer)
        {
            _replayPlayer = replayPlayer;
        }

        public void Handle(FieldInitializedEvent eventMessage)
        {
            _replayPlayer.Play();
        }
    }
}
