/*
 * One coin offer row in the bank: holds its price and coin labels and, on click, passes its
 * ShopType to the action BankWindow assigns.
 */
using System;
using UnityEngine;

namespace Windows
{
    public class BankOfferPackage : MonoBehaviour
    {
        public ShopType PurchaseType;
        public TextMeshController Price;
        public TextMeshController Coins;
        public Action<ShopType> PurchaseButtonClickAction;

        private void PurchaseButtonClick()
        {
            PurchaseButtonClickAction(PurchaseType);
        }
    }
}
