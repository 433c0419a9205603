// The game's own code, written from its callers (the payment checks, MainAnalyticsController,
// OpenIABShopController) and its implementations (DefaultPaymentCheckItem, OpenIabPaymentCheckItem).

/// <summary>
/// The purchase that a payment check sends to the server.
/// </summary>
public interface IPaymentCheckItem
{
    string GetOrderId();

    string GetPackageName();

    float GetPrice();

    string GetProductId();

    string GetToken();

    ShopItemType GetShopType();
}
