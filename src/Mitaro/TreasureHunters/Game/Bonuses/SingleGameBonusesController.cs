/*
 * Bonus controller for single mode, where a bonus with no stock can be paid for with coins.
 * UseBonusOnItem runs the base version first. Unless bonuses are free, it sends a click analytics
 * event and then takes one of three paths: use one unit of stock, pay the price in coins when the
 * balance covers it, or open the bank window and stop. Each path that does not stop publishes
 * PlayerUsedBonus, sets the using flag and starts the bonus coroutine on the view.
 * OnBankWindowClosed is an empty hook for subclasses.
 */
using System;
using Mitaro.TreasureHunters.Analytics.Main;
using Mitaro.TreasureHunters.Bonuses;
using Mitaro.TreasureHunters.Coins;
using Mitaro.TreasureHunters.Game.Bonuses.Events;
using Mitaro.TreasureHunters.Game.Damage;
using Mitaro.TreasureHunters.Game.Field;
using Mitaro.TreasureHunters.Game.Game;
using Mitaro.TreasureHunters.Game.Mixing;
using Mitaro.TreasureHunters.Payment;
using Mitaro.TreasureHunters.Scenes;
using Mitaro.TreasureHunters.Windows;
using Mitaro.TreasureHunters.Windows.Bank;
using Mitaro.TreasureHunters.Windows.BuyBonus;

namespace Mitaro.TreasureHunters.Game.Bonuses
{
    public class SingleGameBonusesController : BaseGameBonusesController
    {
        /// <summary>
        /// Used only to compare the coin balance with the bonus price; the bonuses controller does
        /// the spending.
        /// </summary>
        readonly ICoinsController _coinsController;

        public SingleGameBonusesController(GameBonusesView view, 
                                                IDamageController damageController, 
                                                GameController gameController,
                                                IFieldModel fieldModel,
                                                ItemsPriority itemsPriority,
                                                IMixFieldController mixFieldController,
                                                SceneParamsRepository sceneParamsRepository,
                                                IWindowsController windowsController,
                                                IMainAnalyticsController mainAnalyticsController,
                                                IBonusPanel bonusPanel,
                                                IBonusesController bonusesController,
                                                ICoinsController coinsController)
            : base(view, damageController, gameController, fieldModel, itemsPriority, mixFieldController, sceneParamsRepository, windowsController, mainAnalyticsController, bonusPanel, bonusesController)
        {
            _coinsController = coinsController;
        }

        public override BonusesControllerType ControllerType => BonusesControllerType.Single;

        public override void UseBonusOnItem(BaseItem item, Action callback, UseBonusCallReason callReason)
        {
            base.UseBonusOnItem(item, callback, callReason);

            if (!IsBonusesFree)
            {
                _mainAnalyticsController.SendUseItemClickEvent(_selectedBonus);
                
                if (_bonusesController.GetBonusCount(_selectedBonus) == 0)
                {
                    int bonusPrice = _bonusesController.GetBonusPrice(_selectedBonus);
                    // An equal balance is enough: with a price of 30 and exactly 30 coins, the
                    // bonus is bought.
                    if (_coinsController.GetCoinsCount() >= bonusPrice)
                    {
                        // Reports the get-item event with the one-unit package that matches the
                        // bonus type.
                        _mainAnalyticsController.SendGetItemEvent(_selectedBonus, GetBonusPackageTypeFromBonusType(_selectedBonus), callReason);
                        _bonusesController.UseBonusForCoins(_selectedBonus);
                    }
                    else
                    {
                        // The transaction context carries the price and whether the use came from
                        // the last-target flow. OnBankWindowClosed is handed over as the close
                        // callback, and this path never retries the use itself.
                        _windowsController.OpenWindow(WindowType.Bank, new BankWindowParams(new BonusTransactionContext(TransactionReason.Bonus, bonusPrice, callReason == UseBonusCallReason.LastTarget), OnBankWindowClosed));
                        return;
                    }
                }
                else
                {
                    _bonusesController.DecreaseBonusCount(_selectedBonus);
                    UpdateBonusCount(_selectedBonus);
                }
            }

            EventPublisher.Publish(new PlayerUsedBonus(_selectedBonus, item));

            _isBonusUsing = true;
            _view.StartCoroutine(UseBonusCoroutine(item, callback));
        }
        
        /// <summary>
        /// Empty hook; MetaworldGameBonusesController overrides it to redraw its target highlight.
        /// </summary>
        protected virtual void OnBankWindowClosed()
        {
        }
        
        /// <summary>
        /// Maps each bonus type to its one-unit package. Unknown types are logged and fall back to
        /// Single1.
        /// </summary>
        BonusPackageType GetBonusPackageTypeFromBonusType(BonusType bonusType)
        {
            switch (bonusType)
            {
                case BonusType.Line:
                    return BonusPackageType.Line1;
                case BonusType.Mixer:
                    return BonusPackageType.Mixer1;
                case BonusType.Single:
                    return BonusPackageType.Single1;
                case BonusType.Rhombus:
                    return BonusPackageType.Rhombus1;
                case BonusType.CrossLines:
                    return BonusPackageType.CrossLines1;
                default:
                    Log.Info($"No implementation for {bonusType}", LogContext.Default);
                    return BonusPackageType.Single1;
            }
        }
    }
}
