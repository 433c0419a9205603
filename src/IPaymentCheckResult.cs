// The game's own code, written from its callers (OpenIABShopController, MainAnalyticsController,
// SendAnalyticsTransaction) and its implementations (Default/GooglePlay/AppleAppStore results).
using System.Collections.Generic;

/// <summary>
/// What the payment server answered for one checked purchase.
/// </summary>
public interface IPaymentCheckResult
{
    PaymentCheckResultCode GetCode();

    List<CheckResultError> GetErrors();

    IPaymentCheckItem GetItem();

    string GetResponceString();
}
