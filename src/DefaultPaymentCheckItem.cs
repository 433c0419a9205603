/*
 * Supplies fixed payment data: the running app's bundle identifier as package name, a price of
 * zero, empty product id and token, and CoinsPackage1 as the shop item type.
 */
using UnityEngine;

public class DefaultPaymentCheckItem : IPaymentCheckItem
{
    public string GetOrderId()
    {
        return "default-orderid";
    }

    public string GetPackageName()
    {
        return Application.bundleIdentifier;
    }

    public float GetPrice()
    {
        return 0;
    }

    public string GetProductId()
    {
        return string.Empty;
    }

    public string GetToken()
    {
        return string.Empty;
    }

    public ShopItemType GetShopType()
    {
        return ShopItemType.CoinsPackage1;
    }
}
