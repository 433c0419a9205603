/*
 * Signal with an int payload, plus the nested trigger that fires it.
 */
using Zenject.Commands;

namespace Crystals.Signals
{
    public class CrystalsChangedSignal : Signal<int>
    {
        public class Trigger : TriggerBase
        {
        }
    }
}
