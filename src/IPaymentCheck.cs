// The game's own code, written from its callers (PaymentInstaller, OpenIABShopController and the
// Default/GooglePlay/AppleAppStore payment checks that implement it).
using System;

/// <summary>
/// Checks a purchase with the payment server and reports the result through the event.
/// </summary>
public interface IPaymentCheck
{
    event Action<IPaymentCheckResult> OnPaymentCheckFinished;

    void CheckPayment(IPaymentCheckItem item);
}
