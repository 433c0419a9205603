/*
 * Detects when a level has one target unit left and, if the matching field item is not affected by
 * any available move, highlights it with a mask, a message, an animation and a button offering the
 * Single bonus. CalculateLastTarget sums target quantities. It then calls IsLastObjectAvailable,
 * which dispatches on the remaining task's type to a helper that searches the field model and
 * stores the found item in _lastTarget. The combination check, SwitchScreen and the use-button
 * handler all read that shared field afterwards, so it must be filled before the screen opens. The
 * view's close and use buttons call back into this class through delegates assigned in Initialize.
 */
namespace Mitaro.TreasureHunters.Game.LastTarget
{
    using System;
    using System.Linq;
    using Analytics.Main;
    using DG.Tweening;
    using Field;
    using Task;
    using UnityEngine;
    using Windows;
    using Zenject;
    using Bonuses;
    using global::Mitaro.TreasureHunters.Bonuses;
    using Scenes;
    using global::Mitaro.TreasureHunters.Scenes;
    using Windows.BuyBonus;

    public class LastTargetController : ILastTargetController, IInitializable, IDisposable
    {
        private readonly IMainAnalyticsController _mainAnalyticsController;
        private readonly IFieldModel _fieldModel;
        private readonly ITaskController _taskController;
        private readonly LastTargetView _view;
        private readonly ItemsPriority _itemsPriority;
        private readonly IWindowsController _windowsController;
        private readonly IMovesFinder _movesFinder;
        private readonly IGameBonusesController _gameBonusesController;
        private readonly IBonusesController _bonusesController;
        private readonly SceneParamsRepository _sceneParamsRepository;

        /// <summary>
        /// Item the screen points at. Only the search helpers write it, and only on success, so a
        /// failed search leaves the previous value in place.
        /// </summary>
        private BaseItem _lastTarget;
        /// <summary>
        /// Whether the screen is shown. SwitchScreen uses it to ignore repeated requests, and the
        /// button handlers use it to ignore clicks while the screen is hidden.
        /// </summary>
        private bool _isScreenActive;
        private ItemCoords _testCoords = new ItemCoords(0, 0);
        /// <summary>
        /// Local positions for the message, chosen in SwitchScreen from the target's row.
        /// </summary>
        private static Vector3 TOP_MESSAGE_POSITION = new Vector3(5f, 340f, -1f);
        private static Vector3 BOTTOM_MESSAGE_POSITION = new Vector3(5f, -110f, -1f);

        public LastTargetController(IMainAnalyticsController mainAnalyticsController, IFieldModel fieldModel, ITaskController taskController, LastTargetView view, ItemsPriority itemsPriority, IWindowsController windowsController, IMovesFinder movesFinder, IGameBonusesController gameBonusesController, IBonusesController bonusesController, SceneParamsRepository sceneParamsRepository)
        {
            _mainAnalyticsController = mainAnalyticsController;
            _fieldModel = fieldModel;
            _taskController = taskController;
            _view = view;
            _itemsPriority = itemsPriority;
            _windowsController = windowsController;
            _movesFinder = movesFinder;
            _gameBonusesController = gameBonusesController;
            _bonusesController = bonusesController;
            _sceneParamsRepository = sceneParamsRepository;
        }

        /// <summary>
        /// Set to true when CalculateLastTarget opens the screen; this class never sets it back to
        /// false.
        /// </summary>
        public bool IsLastTargetEventTriggered { get; set; }

        /// <summary>
        /// Registers the five last-target event handler types with EventSubscriptions and wires the
        /// view's close and use delegates to this controller. Dispose removes the same five handler
        /// types.
        /// </summary>
        public void Initialize()

        {
            EventSubscriptions.Add<Mitaro.TreasureHunters.Game.LastTarget.EventHandlers.SingleBonusUsedEventHandler>();
            EventSubscriptions.Add<Mitaro.TreasureHunters.Game.LastTarget.EventHandlers.FieldParentMovesHandler>();
            EventSubscriptions.Add<Mitaro.TreasureHunters.Game.LastTarget.EventHandlers.OneMoveLeftHandler>();
            EventSubscriptions.Add<Mitaro.TreasureHunters.Game.LastTarget.EventHandlers.UserLostLevelEventHandler>();
            EventSubscriptions.Add<Mitaro.TreasureHunters.Game.LastTarget.EventHandlers.HideScreen>();
            _view.CloseAction = CloseButtonOnClick;
            _view.UseAction = UseButtonOnClick;
        }

        public void Dispose()
        {
            EventSubscriptions.Remove<Mitaro.TreasureHunters.Game.LastTarget.EventHandlers.FieldParentMovesHandler>();
            EventSubscriptions.Remove<Mitaro.TreasureHunters.Game.LastTarget.EventHandlers.UserLostLevelEventHandler>();
            EventSubscriptions.Remove<Mitaro.TreasureHunters.Game.LastTarget.EventHandlers.SingleBonusUsedEventHandler>();
            EventSubscriptions.Remove<Mitaro.TreasureHunters.Game.LastTarget.EventHandlers.OneMoveLeftHandler>();
            EventSubscriptions.Remove<Mitaro.TreasureHunters.Game.LastTarget.EventHandlers.HideScreen>();
        }

        public void CalculateLastTarget()

        {
            int targetsCount = 0;

            foreach (var item in _taskController.CurrentTargets)
            {
                targetsCount += item.Quantity;
            }

            // The check runs only when the total remaining quantity is exactly 1. For example,
            // targets with quantities 1 and 0 pass, while 1 and 1 (total 2) return here.
            if (targetsCount != 1)
            {
                return;
            }

            // IsLastObjectAvailable both decides whether the item can be reached and, as a side
            // effect, stores it in _lastTarget.
            if (IsLastObjectAvailable())
            {
                // SwitchScreen reads the target's coordinates and transform, so it must not run
                // without a target.
                if (_lastTarget == null)
                {
                    return;
                }

                // A rune target opens the screen whenever it is found. Any other type opens it
                // only when no possible combination touches the item.
                if (_lastTarget.ItemType == ItemType.Rune || !IsCombinationWithLastTargetExist())
                {
                    IsLastTargetEventTriggered = true;
                    // Analytics receives the show reason together with the current count of Single
                    // bonuses.
                    _mainAnalyticsController.SendLastTargetScreenViewEvent(LastTargetReason.Show, _bonusesController.GetBonusCount(BonusType.Single));
                    SwitchScreen(true);
                }
            }
        }

        /// <summary>
        /// Shows or hides the highlight. A call that requests the state already in place does
        /// nothing, so repeated triggers cannot restart the animations. Showing requires
        /// _lastTarget to be set.
        /// </summary>
        public void SwitchScreen(bool value)
        {
            if (_isScreenActive == value)
            {
                return;
            }

            _isScreenActive = value;

            if (value)
            {
                _view.Mask.GenerateMesh(_lastTarget.Coords);
                // A row J below 4 puts the message at the bottom position, otherwise at the top.
                // For example, J = 2 gives BOTTOM_MESSAGE_POSITION and J = 6 gives
                // TOP_MESSAGE_POSITION.
                _view.Message.transform.localPosition = _lastTarget.Coords.J < 4 ? BOTTOM_MESSAGE_POSITION : TOP_MESSAGE_POSITION;

                // In columns 0 and 8 the button stays level with the target; in any other column
                // it is placed 120 units below the target's y.
                int offsetY = _lastTarget.Coords.I == 0 || _lastTarget.Coords.I == 8 ? 0 : -120;
                _view.UseButton.transform.position = _view.UseButton.transform.position.SetY(_lastTarget.transform.position.y + offsetY);

                // At column 8 the animated sprite is mirrored and uses an x offset of -19 instead
                // of 17.
                _view.Animator.GetComponent<tk2dSprite>().FlipX = _lastTarget.Coords.I == 8;
                Vector3 offsetPosition = _lastTarget.Coords.I == 8 ? new Vector3(-19f, 16f, 0f) : new Vector3(17f, 16f, 0f);
                _view.Animator.transform.position = _view.Animator.transform.position.SetXY(_lastTarget.transform.position.x - 3000, _lastTarget.transform.position.y) + offsetPosition;

                // The mask parent, message and button are activated first so that the fade and
                // scale tweens below are visible.
                _view.MaskParentTransform.gameObject.SetActive(value);
                _view.Message.SetActive(value);
                _view.UseButton.SetActive(value);

                // The tint is reset to fully transparent black so the fade always starts from zero
                // and reaches alpha 0.3 after 0.2 seconds.
                _view.Mask.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(0, 0, 0, 0));
                FadeController.TintColorFadeIn(_view.Mask.gameObject, .2f, new Color(0, 0, 0, .3f), Ease.Linear);

                // The message and button start at zero scale and grow to 1 over 0.2 seconds with
                // an overshooting ease.
                _view.Message.transform.localScale = new Vector3(0, 0, 1);
                _view.Message.transform.DOScale(1, .2f).SetEase(Ease.OutBack);

                _view.UseButton.transform.localScale = new Vector3(0, 0, 1);
                _view.UseButton.transform.DOScale(1, .2f).SetEase(Ease.OutBack);

                // Selects the Single bonus while the screen is shown; CloseButtonOnClick reverses
                // this with UnselectBonus.
                _gameBonusesController.SelectBonus(BonusType.Single);
            }
            else
            {
                // Hiding shrinks each element over 0.2 seconds and deactivates it only in the
                // completion callback, so it stays visible while it animates out.
                _view.Message.transform.DOScale(0, .2f).SetEase(Ease.InBack).OnComplete(() => {
                    _view.Message.SetActive(false);
                });
                _view.UseButton.transform.DOScale(0, .2f).SetEase(Ease.InBack).OnComplete(() => {
                    _view.UseButton.SetActive(false);
                });

                FadeController.TintColorFadeOut(_view.Mask.gameObject, .2f, () => {
                    _view.Mask.gameObject.SetActive(false);
                });
            }

            // The animator object is switched immediately in both directions, without a tween.
            _view.Animator.gameObject.SetActive(value);
        }

        /// <summary>
        /// Adds the offset to the mask parent's local position. Calls accumulate, so each offset is
        /// applied on top of the earlier ones.
        /// </summary>
        public void FixParentPosition(Vector3 offset)
        {
            _view.MaskParentTransform.transform.localPosition += offset;
        }

        /// <summary>
        /// Checks whether any move from the moves finder touches the target. For cat, bomb, owl,
        /// parrot, tile and plate targets, a combination must contain an item at the target's own
        /// coordinates. For bug, totem, medallion, sand and clover targets, a combination cell at
        /// or next to those coordinates is enough. Any other type returns false, which lets
        /// CalculateLastTarget show the screen.
        /// </summary>
        private bool IsCombinationWithLastTargetExist()
        {
            if (_lastTarget == null)
            {
                return false;
            }

            var possibleCombinations = _movesFinder.GetAllPossibleCombinations();

            switch (_lastTarget.ItemType)
            {
                case ItemType.Cat:
                case ItemType.Bomb:
                case ItemType.Owl:
                case ItemType.Parrot:
                case ItemType.Tile:
                case ItemType.Plate:
                    foreach (var possibleCombination in possibleCombinations)
                    {
                        foreach (var combinationItem in possibleCombination)
                        {
                            if (combinationItem.Item.Coords == _lastTarget.Coords)
                            {
                                return true;
                            }
                        }
                    }

                    return false;
                case ItemType.Bug:
                case ItemType.Totem:
                case ItemType.Medallion:
                case ItemType.Sand:
                case ItemType.Clover:
                    foreach (var possibleCombination in possibleCombinations)
                    {
                        foreach (var combinationItem in possibleCombination)
                        {
                            if (combinationItem.Coords.IsNearby(_lastTarget.Coords) || combinationItem.Coords == _lastTarget.Coords)
                            {
                                return true;
                            }
                        }
                    }

                    return false;
            }

            return false;
        }

        /// <summary>
        /// Ignores clicks while the screen is hidden; otherwise hides the screen and unselects the
        /// bonus that SwitchScreen selected.
        /// </summary>
        private void CloseButtonOnClick()
        {
            if (!_isScreenActive)
            {
                return;
            }

            SwitchScreen(false);
            _gameBonusesController.UnselectBonus();
        }

        /// <summary>
        /// Hides the screen and publishes UseSingleBonusOnItem for _lastTarget with reason
        /// LastTarget. The bonus selected in SwitchScreen is not unselected here.
        /// </summary>
        private void UseButtonOnClick()
        {
            if (!_isScreenActive)
            {
                return;
            }

            SwitchScreen(false);
            EventPublisher.Publish(new Mitaro.TreasureHunters.Game.LastTarget.Events.UseSingleBonusOnItem(_lastTarget, UseBonusCallReason.LastTarget));
        }

        /// <summary>
        /// Looks only at the first current target with quantity 1 and dispatches on its task type.
        /// Every true result comes with _lastTarget set to the found item, and task types not
        /// listed return false.
        /// </summary>
        private bool IsLastObjectAvailable()

        {
            var target = _taskController.CurrentTargets.FirstOrDefault(c => c.Quantity == 1);

            if (target == null)
            {
                return false;
            }

            switch (target.Type)
            {
                case TaskType.Bomb:
                    // Each cast assumes the target object is of the class that belongs to its task
                    // type. For colored targets, ItemColor.None means any color.
                    return IsColoredObjectiveAvailable(ItemType.Bomb, (target as ColoredLevelTarget).Color);
                case TaskType.Owl:
                    return IsColoredObjectiveAvailable(ItemType.Owl, (target as ColoredLevelTarget).Color);
                case TaskType.Tile:
                    return IsColoredObjectiveAvailable(ItemType.Tile, (target as ColoredLevelTarget).Color);
                case TaskType.Parrot:
                    // The helper sets _lastTarget before IsOnTop runs, and && evaluates IsOnTop
                    // only when the helper succeeded, so the on-top check sees the parrot that was
                    // just found.
                    return IsColoredObjectiveAvailable(ItemType.Parrot, (target as ColoredLevelTarget).Color) &&
                           _fieldModel.IsOnTop(_lastTarget);
                case TaskType.Cats:
                    return IsCatObjectiveAvailable(ItemType.Cat, (target as CatLevelTarget).CatType);
                case TaskType.Medallion:
                    return IsMedallionObjectiveAvailable(ItemType.Medallion, (target as MedallionLevelTarget).MedallionType);
                case TaskType.Plate:
                    return IsObjectiveAvailable(ItemType.Plate, ItemCategory.Substrate);
                case TaskType.Treasure:
                    return IsObjectiveAvailable(ItemType.Treasure, ItemCategory.Substrate);
                case TaskType.Sand:
                    return IsObjectiveAvailable(ItemType.Sand, ItemCategory.Blocker);
                case TaskType.Rune:
                    return IsObjectiveAvailable(ItemType.Rune, ItemCategory.Main);
                case TaskType.Clover:
                    return IsObjectiveAvailable(ItemType.Clover, ItemCategory.Main);
                case TaskType.Totem:
                    return IsTotemObjectiveAvailable();
                case TaskType.Bug:
                    var bugs = _fieldModel.GetAllMainItems<Bug>(ItemType.Bug);
                    if (bugs.Count == 0)
                    {
                        return false;
                    }

                    // A bug qualifies only when it is on top and its cell has no blockers; the
                    // first such bug in the field model's order is taken.
                    var lastBug = bugs.FirstOrDefault(c => _fieldModel.IsOnTop(c) && !_fieldModel.GetCell(c.Coords).IsUnderBlockers());

                    if (lastBug != null)
                    {
                        _lastTarget = lastBug;
                        return true;
                    }

                    return false;
            }

            return false;
        }

        /// <summary>
        /// Finds the first reachable item of the given type and category. A blocker item must be
        /// the highest-priority blocker in its cell; main and substrate items must sit in a cell
        /// without blockers. An empty list returns false before the switch, so the exception is
        /// reached only for a non-empty list with another category.
        /// </summary>
        private bool IsObjectiveAvailable(ItemType itemType, ItemCategory category)
        {
            var targets = _fieldModel.GetAllItems<BaseItem>(itemType, category);

            if (targets.Count == 0)
            {
                return false;
            }

            switch (category)
            {
                case ItemCategory.Blocker:
                    // For each candidate, the cell's blocker types are passed to ItemsPriority.
                    // The candidate counts only when its own type is the one with the highest
                    // priority in that cell.
                    var blocker = targets.FirstOrDefault(item => _itemsPriority.GetItemTypeWithMaxPriority(_fieldModel.GetCell(item.Coords).Blockers.Select(i => i.Key).ToList()) == item.ItemType);

                    if (blocker != null)
                    {
                        _lastTarget = blocker;
                        return true;
                    }

                    return false;
                case ItemCategory.Main:
                case ItemCategory.Substrate:
                    var mainItem = targets.FirstOrDefault(c => !_fieldModel.GetCell(c.Coords).IsUnderBlockers());

                    if (mainItem != null)
                    {
                        _lastTarget = mainItem;
                        return true;
                    }

                    return false;
            }

            throw new ArgumentOutOfRangeException("category", category, null);
        }

        /// <summary>
        /// Filters main items of the type by color unless the color is ItemColor.None, then picks
        /// the first one not under blockers. For example, with two red owls, one blue owl and color
        /// blue, only the blue owl remains, and it is taken if its cell has no blockers.
        /// </summary>
        private bool IsColoredObjectiveAvailable(ItemType itemType, ItemColor color)
        {
            var itemList = _fieldModel.GetAllMainItems<BaseItem>(itemType);

            if (itemList.Count == 0)
            {
                return false;
            }

            if (color != ItemColor.None)
            {
                itemList = itemList.Where(c => c.GetColorableProperty().Color == color).ToList();

                if (itemList.Count == 0)
                {
                    return false;
                }
            }

            var targetItem = itemList.FirstOrDefault(c => !_fieldModel.GetCell(c.Coords).IsUnderBlockers());

            if (targetItem != null)
            {
                _lastTarget = targetItem;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Cats are searched among blockers, and CatType.Any skips the type filter. A cat qualifies
        /// when its type has the highest priority among its cell's blockers.
        /// </summary>
        private bool IsCatObjectiveAvailable(ItemType itemType, CatType catType)
        {
            var cats = _fieldModel.GetAllBlockers<Cat>(ItemType.Cat);

            if (cats.Count == 0)
            {
                return false;
            }

            if (catType != CatType.Any)
            {
                cats = cats.Where(c => c.CatData.CatType == catType).ToList();
                if (cats.Count == 0)
                {
                    return false;
                }
            }

            var cat = cats.FirstOrDefault(item => _itemsPriority.GetItemTypeWithMaxPriority(_fieldModel.GetCell(item.Coords).Blockers.Select(i => i.Key).ToList()) == item.ItemType);

            if (cat != null)
            {
                _lastTarget = cat;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Medallions are searched among main items, and MedallionType.Any skips the type filter.
        /// The first medallion whose cell has no blockers is chosen.
        /// </summary>
        private bool IsMedallionObjectiveAvailable(ItemType itemType, MedallionType medallionType)
        {
            var medallions = _fieldModel.GetAllMainItems<Medallion>(ItemType.Medallion);

            if (medallions.Count == 0)
            {
                return false;
            }

            if (medallionType != MedallionType.Any)
            {
                medallions = medallions.Where(c => c.MedallionType == medallionType).ToList();
                if (medallions.Count == 0)
                {
                    return false;
                }
            }

            var medallion = medallions.FirstOrDefault(c => !_fieldModel.GetCell(c.Coords).IsUnderBlockers());

            if (medallion != null)
            {
                _lastTarget = medallion;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Succeeds only when exactly one totem has a level above 0 and that level is 1. For
        /// example, levels 0 and 1 select the second totem, while levels 0 and 2, or 1 and 1,
        /// return false.
        /// </summary>
        private bool IsTotemObjectiveAvailable()
        {
            var totems = _fieldModel.GetAllBlockers<Totem>(ItemType.Totem);

            if (totems.Count == 0)
            {
                return false;
            }

            var aliveTotems = totems.Where(c => c.Level > 0).ToList();

            if (aliveTotems.Count != 1)
            {
                return false;
            }

            if (aliveTotems[0].Level > 1)
            {
                return false;
            }

            _lastTarget = aliveTotems[0];
            return true;
        }
    }
}
