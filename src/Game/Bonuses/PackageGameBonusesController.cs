/*
 * Bonus controller that charges a used bonus from owned counts. When none are left, it opens the
 * buy-bonus window and retries after a purchase. Otherwise it spends one, publishes
 * PlayerUsedBonus and starts the use coroutine on the view.
 */
using System;
using Analytics.Main;
using Game.Damage;
using Game.Field;
using Game.Game;
using Game.Mixing;
using Scenes;
using Windows;
using Windows.BuyBonus;
using Game.Bonuses.Events;
using Bonuses;

namespace Game.Bonuses
{
    public class PackageGameBonusesController : BaseGameBonusesController
    {
        public override BonusesControllerType ControllerType { get { return BonusesControllerType.Package; } }

        public PackageGameBonusesController(GameBonusesView view, IDamageController damageController, GameController gameController, IFieldModel fieldModel, ItemsPriority itemsPriority, IMixFieldController mixFieldController, SceneParamsHolder sceneParamsHolder, 
            IWindowsController windowsController, IMainAnalyticsController mainAnalyticsController, IBonusPanel bonusPanel, IBonusesController bonusesController) 
            : base(view, damageController, gameController, fieldModel, itemsPriority, mixFieldController, sceneParamsHolder, windowsController, mainAnalyticsController, bonusPanel, bonusesController)
        {
        }

        public override void UseBonusOnItem(BaseItem item, System.Action callback, UseBonusCallReason callReason)
        {
            base.UseBonusOnItem(item, callback, callReason);

            // When bonuses are free, counting and click analytics are skipped and the bonus is
            // applied directly.
            if (!IsBonusesFree)
            {
                _mainAnalyticsController.SendUseItemClickEvent(_selectedBonus);
                if (_bonusesController.GetBonusCount(_selectedBonus) == 0)
                {
                    Action<bool> closedCallback = (isPurchased) =>
                    {
                        OnBuyBonusWindowClosed(isPurchased);

                        if (isPurchased)
                        {
                            // The retry repeats the whole method, including the base call and the
                            // click analytics, and checks the count again.
                            UseBonusOnItem(item, callback, callReason);
                        }
                    };

                    _windowsController.OpenWindow(WindowType.BuyBonus, new BuyBonusWindowParams(_selectedBonus, closedCallback, callReason));
                    // Nothing is applied while the window is open; if it closes without a
                    // purchase, the bonus stays unused.
                    return;
                }

                _bonusesController.DecreaseBonusCount(_selectedBonus);
                UpdateBonusCount(_selectedBonus);
            }
            
            EventPublisher.Publish<PlayerUsedBonus>(new PlayerUsedBonus(_selectedBonus, item));
            _isBonusUsing = true;
            // The view is a MonoBehaviour, so it hosts the coroutine that runs the bonus on the
            // item.
            _view.StartCoroutine(UseBonusCoroutine(item, callback));
        }
    } 
}
