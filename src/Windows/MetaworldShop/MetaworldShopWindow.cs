/*
 * Metaworld shop window that plays its Default animation on open. It registers the BuyProduct
 * handler with EventSubscriptions in Initialize and removes it in OnClose, so the handler is
 * registered only while the window is open.
 */
using UnityEngine;
using Windows.MetaworldShop.EventHandlers;

namespace Windows.MetaworldShop
{
    public class MetaworldShopWindow : BaseWindow
    {
        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);
            EventSubscriptions.Add<BuyProduct>();
            GetAnimator().Play("Default");
        }

        public override void OnClose()
        {
            base.OnClose();
            EventSubscriptions.Remove<BuyProduct>();
        }
    }
}
