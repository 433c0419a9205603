/*
 * A Zenject signal with no payload, fired each time a flying task icon launches.
 */
using Zenject;

namespace Game_Legacy.Tasks.Signals
{
    public class FlyingTaskIconRunSignal : Signal<FlyingTaskIconRunSignal>
    {
    }
}
