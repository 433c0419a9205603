/*
 * Bridges the MetaworldExpired event to the signal system. Each handled event fires the injected
 * MetaworldExpiredSignal trigger once and passes no data, since the event class carries none.
 */
using Metaworld.Events;
using Metaworld.Signals;
using ValberelLib;

namespace Metaworld.EventHandlers
{
    public class GenerateMetaworldExpiredSignal : IEventHandler<MetaworldExpired>
    {
        private readonly MetaworldExpiredSignal.Trigger _metaworldExpiredSignal;

        public GenerateMetaworldExpiredSignal(MetaworldExpiredSignal.Trigger metaworldExpiredSignal)
        {
            _metaworldExpiredSignal = metaworldExpiredSignal;
        }

        public void Handle(MetaworldExpired eventMessage)
        {
            _metaworldExpiredSignal.Fire();
        }
    }
}
