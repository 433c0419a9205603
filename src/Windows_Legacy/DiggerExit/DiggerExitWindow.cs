/*
 * Confirmation window that plays its "Default" animation when it opens. Confirming closes it and
 * opens the discount offer window; cancelling only closes it.
 */
namespace Windows_Legacy.DiggerExit
{
    public class DiggerExitWindow : BaseWindow
    {
        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);

            GetAnimator().Play("Default");
        }

        public override void OnClose()
        {
            base.OnClose();
        }

        private void ExitButtonClick()
        {
            // This closes by the window's own WindowType property, while cancel names
            // WindowType.DiggerExit directly.
            WindowsManager.CloseWindow(WindowType, true);
            WindowsManager.OpenWindow(WindowType.IndependenceDayOfferDiscount);
        }

        private void CancelButtonClick()
        {
            WindowsManager.CloseWindow(WindowType.DiggerExit, true);
        }
    }
}
