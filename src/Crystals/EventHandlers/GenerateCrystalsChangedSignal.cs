/*
 * Bridges the event bus to the Zenject signal: each CrystalsChanged event fires
 * CrystalsChangedSignal's trigger with the event's count, so signal subscribers receive that
 * value.
 */
using global::Crystals.Events;
using global::Crystals.Signals;

namespace Crystals.EventHandlers
{
    public class GenerateCrystalsChangedSignal : IEventHandler<CrystalsChanged>
    {
        private readonly CrystalsChangedSignal.Trigger _crystalChangedSignal;

        public GenerateCrystalsChangedSignal(CrystalsChangedSignal.Trigger crystalsChangedSignal)
        {
            _crystalChangedSignal = crystalsChangedSignal;
        }

        public void Handle(CrystalsChanged eventMessage)
        {
            _crystalChangedSignal.Fire(eventMessage.Count);
        }
    }
}
