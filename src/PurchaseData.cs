/*
 * Carries one store purchase with its price data, check flags and check result, as delivered by
 * the shop's success and check-failed callbacks.
 */
using UnityEngine;
using OnePF;

public class PurchaseData
{
		public ShopItemType Type;
		public string CurrencyCode;
		public int PriceInMicros;
		public string TransactionID;
		public string Sku;
		public string Token;
		public bool Checked;
		public bool Valid;
		public IPaymentCheckResult CheckResult;

		public PurchaseData()
		{
		}

		public void ReadDataFromJson( string json )
		{
		}
}
