/*
 * Signal carrying an event and its filler params; the nested Trigger fires it.
 */
using Zenject.Commands;

namespace Analytics.NorneRio.Signals
{
    public class DataFillingFromGameContainerRequiredSignal : Signal<NorneRioAnalyticsEvent, NorneRioAnalyticsEventFillerParams>
    {
        public class Trigger : TriggerBase
        {
        }
    }
}
