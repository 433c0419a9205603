/*
 * Bonus controller for package mode, where a bonus with no stock can only be bought through the
 * buy-bonus window, not paid for with coins. UseBonusOnItem runs the base version first. Unless
 * bonuses are free, it then sends a click analytics event and either takes one unit of stock or
 * opens the buy-bonus window and stops. When that window closes with a purchase, the callback
 * calls UseBonusOnItem again with the same arguments, so the use retries. A completed use
 * publishes PlayerUsedBonus, sets the using flag and runs the bonus coroutine on the view.
 */
using System;
using Mitaro.TreasureHunters.Analytics.Main;
using Mitaro.TreasureHunters.Bonuses;
using Mitaro.TreasureHunters.Game.Bonuses.Events;
using Mitaro.TreasureHunters.Game.Signals;
using Mitaro.TreasureHunters.Scenes;
using Mitaro.TreasureHunters.Windows;
using Mitaro.TreasureHunters.Game.Damage;
using Mitaro.TreasureHunters.Game.Game;
using Mitaro.TreasureHunters.Game.Field;
using Mitaro.TreasureHunters.Game.Mixing;
using Mitaro.TreasureHunters.Windows.BuyBonus;

namespace Mitaro.TreasureHunters.Game.Bonuses
{
    public class PackageGameBonusesController : BaseGameBonusesController
    {
        public PackageGameBonusesController(GameBonusesView view, 
        										IDamageController damageController, 
        										GameController gameController,
                                                IFieldModel fieldModel,
                                                ItemsPriority itemsPriority,
                                                IMixFieldController mixFieldController,
                                                SceneParamsRepository sceneParamsRepository,
                                                IWindowsController windowsController,
                                            	IMainAnalyticsController mainAnalyticsController,
                                            	IBonusPanel bonusPanel,
                                            	IBonusesController bonusesController)
            : base(view, damageController, gameController, fieldModel, itemsPriority, mixFieldController, sceneParamsRepository, windowsController, mainAnalyticsController, bonusPanel, bonusesController)
        {
        }

        public override BonusesControllerType ControllerType => BonusesControllerType.Package;

        public override void UseBonusOnItem(BaseItem item, Action callback, UseBonusCallReason callReason)
        {
            base.UseBonusOnItem(item, callback, callReason);

            if (!IsBonusesFree)
            {
                _mainAnalyticsController.SendUseItemClickEvent(_selectedBonus);
                
                if (_bonusesController.GetBonusCount(_selectedBonus) == 0)
                {
                    // The closure keeps the item, callback and call reason so a purchase can retry
                    // the same use. OnBuyBonusWindowClosed runs whether or not anything was
                    // bought.
                    Action<bool> onCloseCallback = delegate (bool isPurchased)
                    {
                        OnBuyBonusWindowClosed(isPurchased);
                        if (isPurchased)
                        {
                            UseBonusOnItem(item, callback, callReason);
                        }
                    };
                    _windowsController.OpenWindow(WindowType.BuyBonus, new BuyBonusWindowParams(_selectedBonus, onCloseCallback, callReason));
                    // Stopping here means no event, flag or coroutine until the retry; a closed
                    // window without a purchase ends the attempt.
                    return;
                }
                
                // Stock is decreased and UpdateBonusCount called before the event is published and
                // the coroutine starts.
                _bonusesController.DecreaseBonusCount(_selectedBonus);
                UpdateBonusCount(_selectedBonus);
            }

            EventPublisher.Publish(new PlayerUsedBonus(_selectedBonus, item));

            // Set before the coroutine starts, so the flag is already true while the bonus plays
            // out.
            _isBonusUsing = true;
            _view.StartCoroutine(UseBonusCoroutine(item, callback));
        }
    }
}
