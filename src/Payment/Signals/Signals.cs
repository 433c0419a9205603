using UnityEngine;
using Zenject;
using Zenject.Commands;

namespace Payment.Signals
{
    /// <summary>
    /// Успешно произошла оплата
    /// </summary>
    public class ItemPurchaseSuccededSignal : Zenject.Commands.Signal<PurchaseData>
    {
        /// <summary>
        /// Subscribers get the PurchaseData of the completed purchase. PlayerInfo stores each one
        /// as a payment.
        /// </summary>
        public class Trigger : TriggerBase { }
    }

    /// <summary>
    /// Произошла ошибка при оплате или пользователь вышел
    /// </summary>
    public class ItemPurchaseFailedSignal : Signal
    {
        public class Trigger : TriggerBase { }
    }
}
