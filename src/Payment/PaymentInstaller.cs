/*
 * Registers the payment services with the Zenject container. The payment check follows the running
 * platform: Google Play on Android, the App Store on iPhone and a default check elsewhere, each
 * bound as one shared instance. The view is found in the scene, and signals with triggers are
 * bound for purchase success and failure.
 */
using Payment;
using Payment.Signals;
using UnityEngine;
using Zenject;
using Zenject.Commands;

namespace Payment
{
		public class PaymentInstaller : MonoInstaller
		{
				public override void InstallBindings()
				{
						switch ( Application.platform )
						{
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
						Container.Bind<PaymentView>().ToSingleInstance( Finder.Find<PaymentView>() );

						Container.BindSignal<ItemPurchaseSuccededSignal>();
						Container.BindTrigger<ItemPurchaseSuccededSignal.Trigger>();

						Container.BindSignal<ItemPurchaseFailedSignal>();
						Container.BindTrigger<ItemPurchaseFailedSignal.Trigger>();
				}
		}
}
