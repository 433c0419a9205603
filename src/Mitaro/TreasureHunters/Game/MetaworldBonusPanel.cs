/*
 * Single-mode bonus panel that hides its description on Initialize. Its use button publishes
 * MetaworldBonusPanelUseButtonClicked for the metaworld handler.
 */
using Mitaro.TreasureHunters.Game.Bonuses.Events;
using Zenject;

namespace Mitaro.TreasureHunters.Game
{
	public class MetaworldBonusPanel : SingleBonusPanel
	{
		public override void Initialize(BonusType bonusType)
		{
			base.Initialize(bonusType);
			_description.gameObject.SetActive(false);
		}

		void UseButtonOnClick()
		{
			EventPublisher.Publish(new MetaworldBonusPanelUseButtonClicked());
		}
	}
}
