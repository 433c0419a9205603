/*
 * A single-bonus panel that hides its description after base initialization and publishes
 * MetaworldBonusPanelUseButtonClicked from its use-button handler.
 */
using Game_Legacy.Bonuses.Events;
using Scenes.Match3.Bonuses;

namespace Game_Legacy
{
    public class MetaworldBonusPanel : SingleBonusPanel
    {
        public override void Initialize(BonusId bonusId)
        {
            base.Initialize(bonusId);
            _description.gameObject.SetActive(false);
        }

        private void UseButtonOnClick()
        {
            EventPublisher.Publish(new MetaworldBonusPanelUseButtonClicked());
        }
    }
}
