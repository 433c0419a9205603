/*
 * Bonus controller that charges a used bonus from the owned count or, when none are left, with
 * coins. If coins fall short, it opens the bank window and stops without applying the bonus;
 * subclasses can react through OnBankWindowClosed. After charging, or straight away when bonuses
 * are free, it publishes PlayerUsedBonus, sets the using flag and starts the use coroutine on the
 * view.
 */
using Analytics.Main;
using Bonuses;
using Coins;
using Game.Damage;
using Game.Field;
using Game.Game;
using Game.Mixing;
using Payment;
using Scenes;
using Windows;
using Windows.Bank;
using Windows.BuyBonus;
using UnityEngine;
using Game.Bonuses.Events;
using Currency;

namespace Game.Bonuses
{
    public class SingleGameBonusesController : BaseGameBonusesController
    {
        /// <summary>
        /// Used only to compare the coin balance with a bonus price.
        /// </summary>
        private readonly ICoinsController _coinsController;

        public override BonusesControllerType ControllerType { get { return BonusesControllerType.Single; } }

        public SingleGameBonusesController(GameBonusesView view, IDamageController damageController, GameController gameController, IFieldModel fieldModel, ItemsPriority itemsPriority, IMixFieldController mixFieldController, SceneParamsHolder sceneParamsHolder,
            IWindowsController windowsController, IMainAnalyticsController mainAnalyticsController, IBonusPanel bonusPanel, IBonusesController bonusesController, ICoinsController coinsController)
            : base(view, damageController, gameController, fieldModel, itemsPriority, mixFieldController, sceneParamsHolder, windowsController, mainAnalyticsController, bonusPanel, bonusesController)
        {
            _coinsController = coinsController;
        }

        public override void UseBonusOnItem(BaseItem item, System.Action callback, UseBonusCallReason callReason)
        {
            base.UseBonusOnItem(item, callback, callReason);

            if (!IsBonusesFree)
            {
                _mainAnalyticsController.SendUseItemClickEvent(_selectedBonus);
                if (_bonusesController.GetBonusCount(_selectedBonus) == 0)
                {
                    var bonusPrice = _bonusesController.GetBonusPrice(_selectedBonus);
                    // The balance may equal the price: with a price of 100, a balance of 100 buys
                    // the bonus and 99 opens the bank.
                    if (_coinsController.GetCoinsCount() >= bonusPrice)
                    {
                        // Reported with the package type mapped from the bonus and with the reason
                        // for the call.
                        _mainAnalyticsController.SendGetItemEvent(_selectedBonus,
                            GetBonusPackageTypeFromBonusType(_selectedBonus),
                            callReason);
                        _bonusesController.UseBonusForCoins(_selectedBonus);
                    }
                    else
                    {
                        _windowsController.OpenWindow(WindowType.Bank,
                            new BankWindowParams(
                                new BonusTransactionContext(TransactionReason.Bonus, bonusPrice,
                                    callReason == UseBonusCallReason.LastTarget), OnBankWindowClosed));
                        // No retry follows the bank window here; the bonus stays unused unless a
                        // subclass acts in OnBankWindowClosed.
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
        /// Empty hook for subclasses, run when the bank window opened above closes.
        /// </summary>
        protected virtual void OnBankWindowClosed()
        {
        }

        /// <summary>
        /// Maps each bonus type to its single-item package. An unlisted type is logged and falls
        /// back to Single1.
        /// </summary>
        private BonusPackageType GetBonusPackageTypeFromBonusType(BonusType bonusType)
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
                    Log.Info("No implementation for " + bonusType, LogContext.Default);
                    break;
            }
            return BonusPackageType.Single1;
        }
    }
}
