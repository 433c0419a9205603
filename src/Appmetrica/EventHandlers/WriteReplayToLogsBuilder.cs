/*
 * Answers LogsBuilderRequiresReplay by compressing the replay saver's serialized actions and
 * adding them to the request's log builder. When no IReplaySaver is bound, [InjectOptional] leaves
 * the field null and nothing is added.
 */
using Zenject;
using Game.Replay;
using Appmetrica.Events;

namespace Appmetrica.EventHandlers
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
            {
                eventMessage.LogBuilder.AddReplay(StringCompressor.Compress(_replaySaver.GetSerializedActions()));
            }
        }
    }
}
