/*
 * Zenject signal that carries the PurchaseData of a successful purchase; the nested Trigger fires
 * it.
 */
using Zenject.Commands;

namespace Mitaro.TreasureHunters.Payment.Signals
{
    public class ItemPurchaseSuccededSignal : Signal<PurchaseData>
    {
        public class Trigger : TriggerBase
        {
        }
    }
}
