/*
 * Shop window that plays its Default animation and adds the BuyProduct subscription in Initialize,
 * then removes it in OnClose. Purchase clicks reach the handler only between those two calls.
 */
namespace Windows_Legacy.MetaworldShop {
    using EventHandlers;
    
    public class MetaworldShopWindow : BaseWindow {
        public override void Initialize(BaseWindowParams @params) {
            base.Initialize(@params);
            EventSubscriptions.Add<BuyProduct>();
            GetAnimator().Play("Default");
        }

        public override void OnClose() {
            base.OnClose();
            EventSubscriptions.Remove<BuyProduct>();
        }
    }
}
