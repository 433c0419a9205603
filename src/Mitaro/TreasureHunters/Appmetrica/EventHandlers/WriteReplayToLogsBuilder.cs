/*
 * Adds the compressed, serialized replay actions to a log builder when asked. The replay saver is
 * optional: where none is bound, the request is ignored and the report goes out without a replay.
 */
using Mitaro.TreasureHunters.Appmetrica.Events;
using Mitaro.TreasureHunters.Game.Replay;
using Zenject;

namespace Mitaro.TreasureHunters.Appmetrica.EventHandlers
{
    public class WriteReplayToLogsBuilder : IEventHandler<LogsBuilderRequiresReplay>
    {
        private readonly IReplaySaver _replaySaver;

        public WriteReplayToLogsBuilder([InjectOptional] IReplaySaver replaySaver)
        {
            _replaySaver = replaySaver;
        }
        
        public void Handle(LogsBuilderRequiresReplay eventMessage)
        {
            if (_replaySaver != null)
                eventMessage.LogBuilder.AddReplay(StringCompressor.Compress(_replaySaver.GetSerializedActions()));
        }
    }
}
