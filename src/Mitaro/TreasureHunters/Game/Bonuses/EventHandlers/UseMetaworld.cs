/*
 * Holds two event handlers. UseMetaworldBonusOnItem runs when the metaworld panel's use button is
 * clicked. It applies the selected bonus to the item the target selector last chose, with
 * FindCombinationsOrMoveItems as the follow-up callback. SendUseBonusAnalytics reports each
 * PlayerUsedBonus to the main analytics controller. It also maps five bonus types to one NorneRio
 * call each.
 */
using Mitaro.TreasureHunters.Game.Bonuses.Events;
using Mitaro.TreasureHunters.Game.Field;
using Mitaro.TreasureHunters.Game.Signals;
using Mitaro.TreasureHunters.Windows.BuyBonus;

namespace Mitaro.TreasureHunters.Game.Bonuses.EventHandlers
{
    public class UseMetaworldBonusOnItem : IEventHandler<MetaworldBonusPanelUseButtonClicked>
    {
        readonly IBonusTargetSelector _bonusTargetSelector;
        readonly IGameBonusesController _gameBonusesController;
        readonly FieldController _fieldController;
        
        public UseMetaworldBonusOnItem(IBonusTargetSelector bonusTargetSelector, IGameBonusesController gameBonusesController, FieldController fieldController)
        {
            _bonusTargetSelector = bonusTargetSelector;
            _gameBonusesController = gameBonusesController;
            _fieldController = fieldController;
        }
        public void Handle(MetaworldBonusPanelUseButtonClicked eventMessage)
        {
            // TurnOff must come first. MetaworldGameBonusesController.UseBonusOnItem only moves
            // the highlight while the selector is active, so turning it off lets the bonus
            // actually be used.
            _bonusTargetSelector.TurnOff();
            _gameBonusesController.UseBonusOnItem(_bonusTargetSelector.GetCurrentItem(), _fieldController.FindCombinationsOrMoveItems, UseBonusCallReason.Default);
        }
    }


	public class SendUseBonusAnalytics : IEventHandler<PlayerUsedBonus>
	{
		readonly Analytics.Main.IMainAnalyticsController _mainAnalyticsController;
		readonly Analytics.NorneRio.INorneRioAnalyticsController _norneRioAnalyticsController;
		
		public SendUseBonusAnalytics(Analytics.Main.IMainAnalyticsController mainAnalyticsController, Analytics.NorneRio.INorneRioAnalyticsController norneRioAnalyticsController)
		{
			_mainAnalyticsController = mainAnalyticsController;
			_norneRioAnalyticsController = norneRioAnalyticsController;
		}
		public void Handle(PlayerUsedBonus eventMessage)
		{
			_mainAnalyticsController.SendUseItemEvent(eventMessage.BonusType);
			
			// Bonus types outside these five cases get only the main analytics event.
			switch (eventMessage.BonusType)
			{
			case BonusType.Single:
				_norneRioAnalyticsController.SendUseItemWand();
				break;
			case BonusType.Line:
				_norneRioAnalyticsController.SendUseItemHat();
				break;
			case BonusType.Mixer:
				_norneRioAnalyticsController.SendUseItemWhirl();
				break;
			case BonusType.CrossLines:
				_norneRioAnalyticsController.SendUseItemStorm();
				break;
			case BonusType.Rhombus:
				_norneRioAnalyticsController.SendUseItemCannon();
				break;
			}
		}
	}
}
