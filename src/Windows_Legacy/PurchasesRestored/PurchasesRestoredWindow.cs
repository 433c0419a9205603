/*
 * Notice window that plays its Default animation on Initialize; closing runs only the base
 * behavior.
 */
namespace Windows_Legacy.PurchasesRestored {
    public class PurchasesRestoredWindow : BaseWindow {
        public override void Initialize(BaseWindowParams @params) {
            base.Initialize(@params);
            GetAnimator().Play("Default");
        }

        public override void OnClose() {
            base.OnClose();
        }
    }
}
