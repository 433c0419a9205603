/*
 * Applies the selected bonus to a cell and charges for it. After the base method runs, a bonus
 * that is not free is handled in one of three ways: it is taken from stock, it is bought with
 * coins when none are left and the balance covers the price, or, when coins fall short, the bank
 * window opens and the method returns early. In every other case the method publishes
 * PlayerUsedBonus, marks the bonus as in use and starts the use coroutine on the view. Analytics
 * record the click and any coin purchase.
 */
using Analytics_Legacy.Main;
using Core.MVC.Views;
using Currency;
using Game_Legacy.Bonuses.Events;
using Game_Legacy.Damage;
using Game_Legacy.Game;
using Game_Legacy.GameField;
using Game_Legacy.Mixing;
using Scenes.Match3.Bonuses;
using UnityEngine;

namespace Game_Legacy.Bonuses
{
    public class SingleBonusesManager : BaseBonusesManager
    {
        private readonly ICoinsController _coinsController;
        
        public SingleBonusesManager(BonusesView view, IDamageDealer damageDealer, GameController gameController, IField field, IMixFieldController mixFieldController,
            IMainAnalyticsController mainAnalyticsController, IBonusPanel bonusPanel, global::Bonuses.IBonusesHolder bonusesHolder, ICoinsController coinsController) :
            base(view, damageDealer, gameController, field, mixFieldController, mainAnalyticsController, bonusPanel, bonusesHolder)
        {
            _coinsController = coinsController;
        }

        public override BonusesControllerType ControllerType => BonusesControllerType.Single;
        
        public override void UseBonusOnItem(Cell item, System.Action callback, Windows_Legacy.BuyBonus.UseBonusCallReason callReason)
        {
            base.UseBonusOnItem(item, callback, callReason);

            // Free bonuses skip stock checks, payment and the click analytics entirely.
            if (!IsBonusesFree(_selectedBonus))
            {
                _mainAnalyticsController.SendUseItemClickEvent(_selectedBonus);

                if (_bonusesHolder.GetBonusCount(_selectedBonus) == 0) //Need buy bonus
                {
                    var price = _bonusesHolder.GetBonusPrice(_selectedBonus);
                    // An equal balance is enough: with 100 coins and a price of 100 the purchase
                    // goes through.
                    if (_coinsController.GetCoinsCount() >= price)
                    {
                        // The purchase is reported before UseBonusForCoins runs, using the package
                        // type mapped from the bonus id.
                        _mainAnalyticsController.SendGetItemEvent(_selectedBonus, GetBonusPackageTypeFromBonusType(_selectedBonus), callReason);
		                _bonusesHolder.UseBonusForCoins(_selectedBonus);
                    }
                    else
                    {
                        // The context's last flag is true only when the call reason is LastTarget.
                        var context = new Models.Roots.Players.Payments.TransactionContext_Legacy(Models.Roots.Players.Payments.TransactionContextType_Legacy.Bonuses, Payment.TransactionReason.Bonus, price, callReason == Windows_Legacy.BuyBonus.UseBonusCallReason.LastTarget);
                        var bankWindowParams = new Windows_Legacy.Bank.BankWindowParams(context, OnBankWindowClosed);
                        Windows_Legacy.WindowsManager.OpenWindow(Windows_Legacy.WindowType.Bank, bankWindowParams);
                        // Returning here skips the event, the _isBonusUsing flag and the
                        // coroutine. OnBankWindowClosed is the overridable hook, and it is empty
                        // in this class.
                        return;
                    }
                }
                else //Use bonus
                {
                    _bonusesHolder.DecreaseBonusCount(_selectedBonus);
		            // Refreshes the displayed count after the stock is reduced.
		            UpdateBonusCount(_selectedBonus);
                }
            }

	        EventPublisher.Publish(new PlayerUsedBonus(_selectedBonus, item));
            _isBonusUsing = true;
            // _isBonusUsing is set before the coroutine starts, and the caller's callback is
            // passed on to it.
            _view.StartCoroutine(UseBonusCoroutine(item, callback));
        }
        
        protected virtual void OnBankWindowClosed() {}

        private BonusPackageType GetBonusPackageTypeFromBonusType(BonusId bonusId)
        {
            switch (bonusId)
            {
                case BonusId.Line: return BonusPackageType.Line1;
                case BonusId.Mixer: return BonusPackageType.Mixer1;
                case BonusId.Single: return BonusPackageType.Single1;
                case BonusId.Rhombus: return BonusPackageType.Rhombus1;
                case BonusId.CrossLines: return BonusPackageType.CrossLines1;
                default:
                    // Unmapped ids are logged and fall back to Single1, so the analytics call
                    // still gets a package type.
                    Log.Info("No implementation for " + bonusId, LogContext.Default);
                    return BonusPackageType.Single1;
            }
        }
    }
}
