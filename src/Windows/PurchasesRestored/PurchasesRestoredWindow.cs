/*
 * Confirms restored purchases by playing the animator's Default state when the window is
 * initialized.
 */
namespace Windows.PurchasesRestored
{
	public class PurchasesRestoredWindow : BaseWindow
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
	}
}
