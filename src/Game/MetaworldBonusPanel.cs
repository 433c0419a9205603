/*
 * Coin-priced bonus panel that hides the description after setup and publishes
 * MetaworldBonusPanelUseButtonClicked from its use handler.
 */
using Game.Bonuses.Events;

namespace Game
{
	public class MetaworldBonusPanel : SingleBonusPanel
	{
		public override void Initialize(BonusType bonusType)
		{
			base.Initialize(bonusType);
			_description.gameObject.SetActive(false);
		}

		private void UseButtonOnClick()
		{
			EventPublisher.Publish(new MetaworldBonusPanelUseButtonClicked());
		}
	}
}
