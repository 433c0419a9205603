/*
 * A single bank offer that shows its price and coin amount and sends its shop item type back to
 * the bank window when its buy button is pressed.
 */
using System;
using Payment;
using UnityEngine.UI;
using Zenject;
using Rewards;
using UnityEngine;

namespace Windows.Bank
{
	public class BankOfferPackage : MonoBehaviour
	{
		public ShopItemType PurchaseType;
		public TextMeshController Price;
		public TextMeshController Coins;

		/// <summary>
		/// Assigned by BankWindow.Initialize; a click before that has no handler to call.
		/// </summary>
		public Action<ShopItemType> PurchaseButtonClickAction;

		private void PurchaseButtonClick()
		{
			PurchaseButtonClickAction(PurchaseType);
		}
	}
}
