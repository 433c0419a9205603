/*
 * A Zenject signal that the filler fires last, carrying the event and its flags.
 */
using Zenject;

namespace Analytics_Legacy.NorneRio.Signals
{
  public class DataFillingFromGameContainerRequiredSignal : Signal<DataFillingFromGameContainerRequiredSignal, NorneRioAnalyticsEvent, NorneRioAnalyticsEventFillerParams>
  {
  }
}
