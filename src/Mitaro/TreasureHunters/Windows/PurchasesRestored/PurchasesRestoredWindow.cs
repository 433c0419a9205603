/*
 * Confirmation window for restored purchases; beyond the base behaviour, it only plays the
 * animator's Default state when initialized.
 */
using Mitaro.TreasureHunters.Runner.Payment;
using Mitaro.TreasureHunters.Sound;

namespace Mitaro.TreasureHunters.Windows.PurchasesRestored
{
	public class PurchasesRestoredWindow : BaseWindow
	{
        public PurchasesRestoredWindow() {}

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
