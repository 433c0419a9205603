/*
 * Adapts an OpenIAB purchase to the payment-check item. The package name comes from the running
 * app's bundle identifier. The price is the default price passed in, not one read from the
 * purchase.
 */
using System;
using OnePF;

using UnityEngine;

public class OpenIabPaymentCheckItem : IPaymentCheckItem
{
		/// <summary>
		/// Copied from the purchase at construction; assigning new values here leaves the purchase
		/// unchanged.
		/// </summary>
		public String Sku;
		public String Token;

		private Purchase _puchase;
		private float _defaultPrice;
		private ShopItemType _shopType;
		public OpenIabPaymentCheckItem( Purchase item, float defaultPrice, ShopItemType shopType )
		{
				Sku = item.Sku;
				Token = item.Token;
				_puchase = item;
				_defaultPrice = defaultPrice;
				_shopType = shopType;
		}

		public string GetPackageName()
		{
				return UnityEngine.Application.bundleIdentifier;
		}

		public string GetProductId()
		{
				return Sku;
		}

		public string GetToken()
		{
				return Token;
		}

		public OnePF.Purchase GetPurchase()
		{
				return _puchase;
		}

		public string GetOrderId()
		{
				return _puchase.OrderId;
		}

		public float GetPrice()
		{
				return _defaultPrice;
		}

		public ShopItemType GetShopType()
		{
				return _shopType;
		}

}
