/*
 * Binds the payment services: a payment checker chosen by the running platform, the shop and
 * payment controllers as singletons under all their interfaces, the PaymentView, and the two
 * purchase signals with their triggers. Binding PaymentController under all its interfaces
 * includes IInitializable and IDisposable, which is how its Initialize and Dispose are called.
 */
using UnityEngine;
using Zenject;
using Zenject.Commands;
using Mitaro.TreasureHunters.Payment.Signals;

namespace Mitaro.TreasureHunters.Payment
{
    public class PaymentInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            // Android and iOS each get their store's checker; the editor and every other platform
            // get DefaultPaymentCheck.
            switch (Application.platform) {
                case RuntimePlatform.Android:
                    Container.Bind<IPaymentCheck>().ToSingle<GooglePlayPaymentCheck>();
                    break;
                case RuntimePlatform.IPhonePlayer:
                    Container.Bind<IPaymentCheck>().ToSingle<AppleAppStorePaymentCheck>();
                    break;
                default:
                    Container.Bind<IPaymentCheck>().ToSingle<DefaultPaymentCheck>();
                    break;
            }

            Container.BindAllInterfacesToSingle<OpenIABShopController>();
            Container.BindAllInterfacesToSingle<PaymentController>();
            Container.Bind<PaymentView>().ToSingleInstance(Finder.Find<PaymentView>());

            Container.BindSignal<ItemPurchaseSuccededSignal>();
            Container.BindTrigger<ItemPurchaseSuccededSignal.Trigger>();

            Container.BindSignal<ItemPurchaseFailedSignal>();
            Container.BindTrigger<ItemPurchaseFailedSignal.Trigger>();
        }
    }
}
