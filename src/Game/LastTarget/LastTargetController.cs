/*
 * Detects when a level has exactly one target unit left and no found move touches it, then shows a
 * masked screen that spotlights that item and offers the single bonus on it. OneMoveLeftHandler
 * calls CalculateLastTarget. That method runs the check for the current task type, which stores
 * the reachable item in _lastTarget. A rune target, or the absence of any found combination
 * touching the item, then triggers the screen. SwitchScreen positions and animates the view around
 * _lastTarget, and the view's close and use buttons call back here through the actions set in
 * Initialize. The event handlers read IsLastTargetEventTriggered to hide the screen and to send
 * analytics.
 */
using ColoredLevelTarget = LevelTarget;
using System;
using System.Collections.Generic;
using System.Linq;
using Analytics.Main;
using DG.Tweening;
using Game.Bonuses;
using Game.Field;
using Game.LastTarget.Events;
using Game.Task;
using JetBrains.Annotations;
using tk2dRuntime.TileMap;
using UnityEngine;
using Zenject;

#pragma warning disable 0649

namespace Game.LastTarget
{
    public class LastTargetController : ILastTargetController, IInitializable, IDisposable
    {
        public bool IsLastTargetEventTriggered { get; set; }

        public LastTargetController([NotNull] IMainAnalyticsController mainAnalyticsController,
                                    [NotNull] IFieldModel fieldModel,
                                    [NotNull] ITaskController taskController,
                                    [NotNull] LastTargetView view,
                                    [NotNull] ItemsPriority itemsPriority,
                                    [NotNull] Windows.IWindowsController windowsController,
                                    [NotNull] IMovesFinder movesFinder,
                                    [NotNull] IGameBonusesController gameBonusesController,
                                    [NotNull] global::Bonuses.IBonusesController bonusesController,
                                    [NotNull] Scenes.SceneParamsHolder sceneParamsHolder)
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
            _sceneParamsHolder = sceneParamsHolder;
        }

        /// <summary>
        /// Registers the five handlers and assigns the view's button actions. This must run before
        /// either view button is clicked, because the view calls CloseAction and UseAction
        /// directly.
        /// </summary>
        public void Initialize()
        {
            EventSubscriptions.Add<EventHandlers.SingleBonusUsedEventHandler>();
            EventSubscriptions.Add<EventHandlers.FieldParentMovesHandler>();
            EventSubscriptions.Add<EventHandlers.OneMoveLeftHandler>();
            EventSubscriptions.Add<EventHandlers.UserLostLevelEventHandler>();
            EventSubscriptions.Add<EventHandlers.HideScreen>();

            _view.CloseAction = CloseButtonOnClick;
            _view.UseAction = UseButtonOnClick;
        }

        /// <summary>
        /// Unsubscribes the same five handlers; the view's actions stay assigned.
        /// </summary>
        public void Dispose()
        {
            EventSubscriptions.Remove<EventHandlers.FieldParentMovesHandler>();
            EventSubscriptions.Remove<EventHandlers.UserLostLevelEventHandler>();
            EventSubscriptions.Remove<EventHandlers.SingleBonusUsedEventHandler>();
            EventSubscriptions.Remove<EventHandlers.OneMoveLeftHandler>();
            EventSubscriptions.Remove<EventHandlers.HideScreen>();
        }

        public void CalculateLastTarget()
        {
            // Adds up Quantity across all current targets. The screen is considered only when
            // exactly one unit remains overall: quantities 1 and 0 give 1 and continue, while 1
            // and 1 give 2 and stop here.
            int targetsLeft = _taskController.CurrentTargets.Sum(target => target.Quantity);
            if (targetsLeft != 1)
            {
                return;
            }

            // On success IsLastObjectAvailable also stores the chosen item in _lastTarget, so it
            // has to run before _lastTarget is read below.
            if (IsLastObjectAvailable())
            {
                if (_lastTarget == null)
                {
                    return;
                }

                // Runes trigger the screen without asking the moves finder. Other types trigger it
                // only when no found combination involves the target.
                if (_lastTarget.ItemType == ItemType.Rune || !IsCombinationWithLastTargetExist())
                {
                    // Set before the screen opens so the handlers see it; this class never sets it
                    // back to false.
                    IsLastTargetEventTriggered = true;
                    _mainAnalyticsController.SendLastTargetScreenViewEvent(LastTargetReason.Show,
                                                                           _bonusesController.GetBonusCount(BonusType.Single));
                    SwitchScreen(true);
                }
            }
        }

        /// <summary>
        /// Shows the spotlight around _lastTarget when true and hides it when false. A call that
        /// repeats the current state returns at once, so the animations and the bonus selection are
        /// not replayed. Showing reads _lastTarget, so a successful CalculateLastTarget must come
        /// first.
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
                // The mask is rebuilt with only the target's cell left open.
                _view.Mask.GenerateMesh(_lastTarget.Coords);
                // Rows with J below 4 put the message at BOTTOM_MESSAGE_POSITION and the rest at
                // TOP_MESSAGE_POSITION; for example J = 2 gives local y = -110 and J = 6 gives y =
                // 340.
                _view.Message.transform.localPosition = _lastTarget.Coords.J < 4 ? BOTTOM_MESSAGE_POSITION : TOP_MESSAGE_POSITION;

                // Columns 0 and 8 keep the button level with the item (offset 0), and any other
                // column places it 120 units lower; an item at world y = 200 in column 3 gives a
                // button at y = 80.
                int offset = _lastTarget.Coords.I == 0 || _lastTarget.Coords.I == 8 ? 0 : -120;
                _view.UseButton.transform.position = _view.UseButton.transform.position.SetY(_lastTarget.transform.position.y + offset);

                // Flip character depending on item position
                _view.Animator.GetComponent<tk2dSprite>().FlipX = _lastTarget.Coords.I == 8;
                // Column 8 flips the sprite and uses the (-19, 16) shift, and other columns use
                // (17, 16). The base x is the item's world x minus 3000, so an item at (500, 200)
                // outside column 8 puts the animator at (-2483, 216).
                var animatorOffset = _lastTarget.Coords.I == 8 ? new Vector3(-19, 16) : new Vector3(17, 16);
                _view.Animator.transform.position =
                    _view.Animator.transform.position.SetXY(_lastTarget.transform.position.x - 3000, _lastTarget.transform.position.y) + animatorOffset;

                _view.MaskParentTransform.gameObject.SetActive(value);
                _view.Message.SetActive(value);
                _view.UseButton.SetActive(value);

                // The tint is reset to fully transparent, so each show fades from alpha 0 up to
                // 0.3 over 0.2 s.
                _view.Mask.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(0f, 0f, 0f, 0f));
                FadeController.TintColorFadeIn(_view.Mask.gameObject, 0.2f, new Color(0f, 0f, 0f, 0.3f), Ease.Linear);

                // The message and the button start at zero scale and grow to full size with
                // OutBack over 0.2 s.
                _view.Message.transform.localScale = new Vector3(0f, 0f, 1f);
                _view.Message.transform.DOScale(1, 0.2f).SetEase(Ease.OutBack);
                _view.UseButton.transform.localScale = new Vector3(0f, 0f, 1f);
                _view.UseButton.transform.DOScale(1, 0.2f).SetEase(Ease.OutBack);

                // Preselects the single bonus while the screen is up; CloseButtonOnClick undoes
                // this with UnselectBonus.
                _gameBonusesController.SelectBonus(BonusType.Single);
            }
            else
            {
                // Hiding shrinks the message and button and fades the mask. Each object is
                // deactivated only in its own completion callback, so it stays visible while it
                // animates.
                _view.Message.transform.DOScale(0, 0.2f).SetEase(Ease.InBack).OnComplete(() => { _view.Message.SetActive(false); });
                _view.UseButton.transform.DOScale(0, 0.2f).SetEase(Ease.InBack).OnComplete(() => { _view.UseButton.SetActive(false); });
                FadeController.TintColorFadeOut(_view.Mask.gameObject, 0.2f, () => { _view.Mask.gameObject.SetActive(false); });
            }

            // The animator is switched on or off at once in both directions, unlike the parts
            // above, which hide only after their tweens finish.
            _view.Animator.gameObject.SetActive(value);
        }

        /// <summary>
        /// Moves the mask parent by the same delta the field parent moved, so the mask follows the
        /// field. Offsets add up across calls.
        /// </summary>
        public void FixParentPosition(Vector3 offset)
        {
            _view.MaskParentTransform.transform.localPosition += offset;
        }

        /// <summary>
        /// Returns true when any move reported by the moves finder touches _lastTarget. It returns
        /// false for a null target and for item types not listed below.
        /// </summary>
        private bool IsCombinationWithLastTargetExist()
        {
            if (_lastTarget == null)
            {
                return false;
            }

            // The nested result lists are scanned as one flat sequence; the first match returns at
            // once.
            List<List<MovesFindResult>> results = _movesFinder.GetAllPossibleCombinations();

            switch (_lastTarget.ItemType)
            {
                // For these types a move counts only when its result item sits on the target's own
                // cell.
                case ItemType.Cat:
                case ItemType.Bomb:
                case ItemType.Owl:
                case ItemType.Parrot:
                case ItemType.Tile:
                case ItemType.Plate:
                    foreach (List<MovesFindResult> result in results)
                    {
                        foreach (MovesFindResult combination in result)
                        {
                            if (combination.Item.Coords == _lastTarget.Coords)
                            {
                                return true;
                            }
                        }
                    }

                    return false;
                // For these types a move also counts when its coordinates are next to the target's
                // (as IsNearby decides) or equal to them.
                case ItemType.Bug:
                case ItemType.Totem:
                case ItemType.Medallion:
                case ItemType.Sand:
                case ItemType.Clover:
                    {
                        foreach (List<MovesFindResult> result in results)
                        {
                            foreach (MovesFindResult combination in result)
                            {
                                if (combination.Coords.IsNearby(_lastTarget.Coords) || combination.Coords == _lastTarget.Coords)
                                {
                                    return true;
                                }
                            }
                        }

                        return false;
                    }

                default:
                    return false;
            }
        }

        /// <summary>
        /// Called by the view's close button. It does nothing unless the screen is up, and it
        /// releases the bonus selection made when the screen was shown.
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
        /// Called by the view's use button. It hides the screen and publishes UseSingleBonusOnItem
        /// for _lastTarget with reason LastTarget; the bonus selection is not released here.
        /// </summary>
        private void UseButtonOnClick()
        {
            if (!_isScreenActive)
            {
                return;
            }

            SwitchScreen(false);
            EventPublisher.Publish(new UseSingleBonusOnItem(_lastTarget, Windows.BuyBonus.UseBonusCallReason.LastTarget));
        }

        /// <summary>
        /// Finds the first current target with Quantity 1 and runs the check for its task type.
        /// When that check succeeds it has stored the chosen field item in _lastTarget. Task types
        /// not listed return false.
        /// </summary>
        private bool IsLastObjectAvailable()
        {
            LevelTarget target = _taskController.CurrentTargets.FirstOrDefault(c => c.Quantity == 1);
            if (target == null)
            {
                return false;
            }

            switch (target.Type)
            {
                case TaskType.Bomb:
                    // Bomb, Owl, Tile and Parrot targets are read through the ColoredLevelTarget
                    // alias; their Color narrows the search unless it is None.
                    return IsColoredObjectiveAvailable(ItemType.Bomb, (target as ColoredLevelTarget).Color);

                case TaskType.Owl:
                    return IsColoredObjectiveAvailable(ItemType.Owl, (target as ColoredLevelTarget).Color);

                case TaskType.Tile:
                    return IsColoredObjectiveAvailable(ItemType.Tile, (target as ColoredLevelTarget).Color);

                case TaskType.Parrot:
                    // IsColoredObjectiveAvailable runs first and sets _lastTarget, so IsOnTop
                    // checks the parrot just chosen.
                    return IsColoredObjectiveAvailable(ItemType.Parrot, (target as ColoredLevelTarget).Color) && _fieldModel.IsOnTop(_lastTarget);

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
                    // A bug qualifies only when it is on top and its cell is not under blockers;
                    // the first such bug in list order is chosen.
                    List<Bug> bugs = _fieldModel.GetAllMainItems<Bug>(ItemType.Bug);
                    if (bugs.Count == 0)
                    {
                        return false;
                    }

                    Bug bug = bugs.FirstOrDefault(c => _fieldModel.IsOnTop(c) && !_fieldModel.GetCell(c.Coords).IsUnderBlockers());
                    if (bug != null)
                    {
                        _lastTarget = bug;
                        return true;
                    }

                    return false;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Shared check for plate, treasure, sand, rune and clover targets. It lists the items of
        /// that type within the given category and keeps the first one that is reachable.
        /// </summary>
        private bool IsObjectiveAvailable(ItemType itemType, ItemCategory category)
        {
            List<BaseItem> items = _fieldModel.GetAllItems<BaseItem>(itemType, category);

            if (items.Count == 0)
            {
                return false;
            }

            switch (category)
            {
                case ItemCategory.Blocker:
                    // A blocker counts only when ItemsPriority ranks its type highest among all
                    // blocker types on its cell; a cell where another blocker type outranks it is
                    // skipped.
                    BaseItem item = items.FirstOrDefault(i => _itemsPriority.GetItemTypeWithMaxPriority(_fieldModel.GetCell(i.Coords).Blockers.Select(c => c.Key).ToList()) == i.ItemType);

                    if (item != null)
                    {
                        _lastTarget = item;
                        return true;
                    }

                    return false;
                case ItemCategory.Main:
                case ItemCategory.Substrate:
                    // Main and substrate items count when their cell is not under blockers.
                    BaseItem baseItem = items.FirstOrDefault(c => !_fieldModel.GetCell(c.Coords).IsUnderBlockers());

                    if (baseItem != null)
                    {
                        _lastTarget = baseItem;
                        return true;
                    }

                    return false;
                default:
                    // Categories other than Blocker, Main and Substrate throw; each call in this
                    // class passes one of those three.
                    throw new ArgumentOutOfRangeException("category", category, null);
            }
        }

        /// <summary>
        /// Shared by bomb, owl, tile and parrot targets. ItemColor.None accepts any color;
        /// otherwise only items whose colorable property matches are kept. The first remaining item
        /// whose cell is not under blockers is chosen.
        /// </summary>
        private bool IsColoredObjectiveAvailable(ItemType itemType, ItemColor color)
        {
            List<BaseItem> items = _fieldModel.GetAllMainItems<BaseItem>(itemType);

            if (items.Count == 0)
            {
                return false;
            }

            if (color != ItemColor.None)
            {
                items = items.Where(c => c.GetColorableProperty().Color == color).ToList();
                if (items.Count == 0)
                {
                    return false;
                }
            }

            BaseItem item = items.FirstOrDefault(c => !_fieldModel.GetCell(c.Coords).IsUnderBlockers());

            if (item != null)
            {
                _lastTarget = item;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Cats are looked up among the blockers. CatType.Any skips the type filter, and a cat is
        /// chosen only if its type ranks highest among the blockers on its cell.
        /// </summary>
        private bool IsCatObjectiveAvailable(ItemType itemType, CatType catType)
        {
            List<Cat> cats = _fieldModel.GetAllBlockers<Cat>(itemType);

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

            Cat cat = cats.FirstOrDefault(item => _itemsPriority.GetItemTypeWithMaxPriority(_fieldModel.GetCell(item.Coords).Blockers.Select(c => c.Key).ToList()) == item.ItemType);

            if (cat != null)
            {
                _lastTarget = cat;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same steps as the colored check, filtering on MedallionType unless it is Any.
        /// </summary>
        private bool IsMedallionObjectiveAvailable(ItemType itemType, MedallionType medallionType)
        {
            List<Medallion> medallions = _fieldModel.GetAllMainItems<Medallion>(itemType);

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

            Medallion medallion = medallions.FirstOrDefault(c => !_fieldModel.GetCell(c.Coords).IsUnderBlockers());

            if (medallion != null)
            {
                _lastTarget = medallion;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Succeeds only when exactly one totem has a Level above 0 and that level is 1. Levels {0,
        /// 1} select the level-1 totem, while {1, 1} or {0, 2} return false.
        /// </summary>
        private bool IsTotemObjectiveAvailable()
        {
            List<Totem> totems = _fieldModel.GetAllBlockers<Totem>(ItemType.Totem);
            if (totems.Count == 0)
            {
                return false;
            }

            List<Totem> availableTotems = totems.Where(c => c.Level > 0).ToList();
            if (availableTotems.Count != 1 || availableTotems[0].Level > 1)
            {
                return false;
            }

            _lastTarget = availableTotems[0];
            return true;
        }

        /// <summary>
        /// Item chosen by the last successful availability check, read by SwitchScreen, the
        /// combination check and the use button.
        /// </summary>
        private BaseItem _lastTarget;
        /// <summary>
        /// Whether the screen was last switched on; it gates SwitchScreen and both button handlers.
        /// </summary>
        private bool _isScreenActive;

        /// <summary>
        /// Local message positions that SwitchScreen picks between by the target's row.
        /// </summary>
        private static readonly Vector3 TOP_MESSAGE_POSITION = new Vector3(5, 340, -1);
        private static readonly Vector3 BOTTOM_MESSAGE_POSITION = new Vector3(5, -110, -1);

        private readonly IMainAnalyticsController _mainAnalyticsController;

        [NotNull]
        private readonly IFieldModel _fieldModel;

        [NotNull]
        private readonly ITaskController _taskController;

        [NotNull]
        private readonly LastTargetView _view;

        [NotNull]
        private readonly ItemsPriority _itemsPriority;

        [NotNull]
        private readonly Windows.IWindowsController _windowsController;

        [NotNull]
        private readonly IMovesFinder _movesFinder;

        [NotNull]
        private readonly IGameBonusesController _gameBonusesController;

        [NotNull]
        private readonly global::Bonuses.IBonusesController _bonusesController;

        [NotNull]
        private readonly Scenes.SceneParamsHolder _sceneParamsHolder;

        private readonly ItemCoords _testCoords = new ItemCoords(0, 0);
    }
}
