/*
 * One offer entry with price and coin labels; a click passes its PurchaseType to
 * PurchaseButtonClickAction, which must be assigned beforehand.
 */
using System;
using UnityEngine;

namespace Windows_Legacy.Bank
{
  public class BankOfferPackage : MonoBehaviour
  {
    public ShopItemType PurchaseType;
    public TextMeshController Price;
    public TextMeshController Coins;

    public Action<ShopItemType> PurchaseButtonClickAction;
    
    private void PurchaseButtonClick()
    {
      PurchaseButtonClickAction.Invoke(PurchaseType);
    }
  }
}
