/*
 * Records a payment check result code and shop item type with the UTC time of creation, each field
 * tagged JsonField version 34.
 */
using System;
using UnityEngine;

public class PaymentData : IPlayerPrefsData
{
		[JsonField( 34 )]
		public PaymentCheckResultCode CheckResultCode;
		[JsonField( 34 )]
		public ShopItemType ShopType;
		[JsonField( 34 )]
		public DateTime ConsumeDateUtc = DateTime.UtcNow;

		public PaymentData( PaymentCheckResultCode checkResultCode, ShopItemType shopType )
		{
				CheckResultCode = checkResultCode;
				ShopType = shopType;
		}

		public PaymentData()
		{
		}
}
