/*
 * Zenject signal with no payload for a failed purchase; the nested Trigger fires it.
 */
using Zenject.Commands;

namespace Mitaro.TreasureHunters.Payment.Signals
{
    public class ItemPurchaseFailedSignal : Signal
    {
        public class Trigger : TriggerBase
        {
        }
    }
}
