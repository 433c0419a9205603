/*
 * Extends the coin-based bonus controller with target selection on the field. Selecting a bonus
 * hands its type to the target selector and highlights the shape around a central item. While the
 * selector is active, item clicks, item enter events and UseBonusOnItem calls only move the
 * highlight. Unselecting turns the highlight off.
 */
using Analytics.Main;
using Bonuses;
using Coins;
using Game.Damage;
using Game.Field;
using Game.Game;
using Game.Mixing;
using Scenes;
using Windows;
using Windows.BuyBonus;
using Game.Signals;
using Currency;

namespace Game.Bonuses
{
    public class MetaworldGameBonusesController : SingleGameBonusesController
    {
        private readonly IBonusTargetSelector _bonusTargetSelector;
        private TargetableItemClicked _targetableItemClicked;
        private TargetableItemEntered _targetableItemEntered;


        public MetaworldGameBonusesController(
            GameBonusesView view, 
            IDamageController damageController, 
            GameController gameController, 
            IFieldModel fieldModel, 
            ItemsPriority itemsPriority, 
            IMixFieldController mixFieldController, 
            SceneParamsHolder sceneParamsHolder, 
            IWindowsController windowsController, 
            IMainAnalyticsController mainAnalyticsController, 
            IBonusPanel bonusPanel, 
            IBonusesController bonusesController, 
            ICoinsController coinsController, 
            IBonusTargetSelector bonusTargetSelector,
            TargetableItemClicked targetableItemClicked,
            TargetableItemEntered targetableItemEntered)
            : base(view, damageController, gameController, fieldModel, itemsPriority, mixFieldController, sceneParamsHolder, windowsController, mainAnalyticsController, bonusPanel, bonusesController, coinsController)
        {
            _bonusTargetSelector = bonusTargetSelector;
            _targetableItemClicked = targetableItemClicked;
            _targetableItemEntered = targetableItemEntered;
        }

        public override void Initialize()
        {
            // Subscriptions are added after the base setup and removed in Dispose. A handler left
            // attached would keep this controller reachable from the signals.
            base.Initialize();
            _targetableItemClicked.Event += TargetableItemClicked;
            // Entering an item uses the same handler as clicking, so entering an item moves the
            // highlight just as a click does.
            _targetableItemEntered.Event += TargetableItemClicked;
            EventSubscriptions.Add<Bonuses.EventHandlers.UseMetaworldBonusOnItem>();
        }

        public override void Dispose()
        {
            base.Dispose();
            _targetableItemClicked.Event -= TargetableItemClicked;
            _targetableItemEntered.Event -= TargetableItemClicked;
            EventSubscriptions.Remove<Bonuses.EventHandlers.UseMetaworldBonusOnItem>();
        }

        #region BaseGameBonusesController
        public override void SelectBonus(BonusType bonusType)
        {
            base.SelectBonus(bonusType);
            // Order matters: Select picks its shape from the stored type, so the type must be set
            // before the central item is selected.
            _bonusTargetSelector.SetBonusType(bonusType);
            _bonusTargetSelector.SelectCentralItem();
        }

        public override void UnselectBonus()
        {
            base.UnselectBonus();
            _bonusTargetSelector.TurnOff();
        }

        public override void UseBonusOnItem(BaseItem item, System.Action callback, UseBonusCallReason callReason)
        {
            // While highlighting, the item only becomes the new target. The base path, which
            // charges for and applies the bonus, runs only when the selector is off.
            if (_bonusTargetSelector.IsActive())
            {
                _bonusTargetSelector.Select(item);
                return;
            }
            base.UseBonusOnItem(item, callback, callReason);
        }

        protected override void OnBankWindowClosed()
        {
            base.OnBankWindowClosed();
            // Select also marks the selector active again, so later clicks keep moving the
            // highlight instead of applying the bonus.
            _bonusTargetSelector.Select(_bonusTargetSelector.GetCurrentItem());
        }
        #endregion

        private void TargetableItemClicked(BaseItem item)
        {
            if (!_bonusTargetSelector.IsActive())
                return;

            _bonusTargetSelector.Select(item);
        }
    }
}
