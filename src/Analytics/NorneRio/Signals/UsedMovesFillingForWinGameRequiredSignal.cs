/*
 * Signal carrying just the event; its nested Trigger fires it.
 */
using Zenject.Commands;

namespace Analytics.NorneRio.Signals
{
    public class UsedMovesFillingForWinGameRequiredSignal : Signal<NorneRioAnalyticsEvent>
    {
        public class Trigger : TriggerBase
        {
        }
    }
}
