/*
 * Applies the current bonus when the metaworld bonus panel's Use button is clicked. The target
 * selector is turned off, then its current item goes to UseBonusOnItem with the default call
 * reason and FieldController.FindCombinationsOrMoveItems as the completion callback.
 */
using Game.Field;
using Game.Bonuses.Events;
using Zenject;
using Windows;
using Windows.BuyBonus;

namespace Game.Bonuses.EventHandlers
{
    public class UseMetaworldBonusOnItem : IEventHandler<MetaworldBonusPanelUseButtonClicked>
    {
        private readonly IBonusTargetSelector _bonusTargetSelector;
        private readonly IGameBonusesController _gameBonusesController;
        private readonly FieldController _fieldController;

        public UseMetaworldBonusOnItem(IBonusTargetSelector bonusTargetSelector, IGameBonusesController gameBonusesController, FieldController fieldController)
        {
            _bonusTargetSelector = bonusTargetSelector;
            _gameBonusesController = gameBonusesController;
            _fieldController = fieldController;
        }

        public void Handle(MetaworldBonusPanelUseButtonClicked eventMessage)
        {
            _bonusTargetSelector.TurnOff();
            _gameBonusesController.UseBonusOnItem(_bonusTargetSelector.GetCurrentItem(), _fieldController.FindCombinationsOrMoveItems, UseBonusCallReason.Default);
        }
    }
}
