/*
 * Starts the replay player whenever a FieldInitializedEvent is handled; the event's contents are
 * not used.
 */
using Game.Game.Events;

namespace Game.Replay.EventHandlers {
    public class StartReplayWhenFieldInitialized : IEventHandler<FieldInitializedEvent> {
        private readonly IReplayPlayer _replayPlayer;

        public StartReplayWhenFieldInitialized(IReplayPlayer replayPlayer) {
            _replayPlayer = replayPlayer;
        }

        public void Handle(FieldInitializedEvent eventMessage) {
            _replayPlayer.Play();
        }
    }
}
