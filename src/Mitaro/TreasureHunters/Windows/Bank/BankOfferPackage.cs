/*
 * One coin offer in the bank window: it holds its shop item type, price and coin labels, and
 * passes a purchase click with that type to the action BankWindow assigns.
 */
using System;
using UnityEngine;

namespace Mitaro.TreasureHunters.Windows.Bank
{
    public class BankOfferPackage : MonoBehaviour
    {
        public ShopItemType PurchaseType;
        public TextMeshController Price;
        public TextMeshController Coins;

        public Action<ShopItemType> PurchaseButtonClickAction;
        
        private void PurchaseButtonClick()
        {
            PurchaseButtonClickAction(PurchaseType);
        }
    }
}
