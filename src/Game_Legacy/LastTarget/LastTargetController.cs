/*
 * Shows a hint overlay when a level's tasks are down to one remaining object and offers the Single
 * bonus on it. CalculateLastTarget checks the task totals. IsLastObjectAvailable and its helpers
 * pick the target item and store it in _lastTarget. IsCombinationWithLastTargetExist asks the
 * moves finder whether any possible combination reaches that item. SwitchScreen then positions and
 * animates the view around the target. The view's Close and Use buttons call back here; both hide
 * the overlay, then either unselect the bonus or publish a request to use it on the target cell.
 */
using System;
using System.Linq;
using DG.Tweening;
using Game_Legacy.Bonuses;
using Game_Legacy.GameField;
using Game_Legacy.LastTarget.Events;
using Game_Legacy.LastTarget.EventHandlers;
using Game_Legacy.Tasks;
using Match3.Extensions;
using Scenes.Match3.GameField;
using Scenes.Match3.Items;
using Scenes.Match3.Items.Blockers.Bugs;
using Scenes.Match3.Items.Blockers.Cats;
using Scenes.Match3.Items.Blockers.Sand;
using Scenes.Match3.Items.Blockers.Totems;
using Scenes.Match3.Items.Main.Medallions;
using Scenes.Match3.Items.Substrates;
using Scenes.Match3.Tasks;
using DrareRen.Match3;
using UnityEngine;
using Utils;
using Extensions;
using Analytics_Legacy.Main;
using Scenes.Match3.Bonuses;
using Scenes.Match3.Items.Main.Clovers;
using Scenes.Match3.Items.Quests;
using Scenes.Main;
using Utils.Extensions;
using Windows_Legacy.BuyBonus;
using Zenject;

namespace Game_Legacy.LastTarget
{
    public class LastTargetController : ILastTargetController, IInitializable, IDisposable
    {
        #region Private variables

        private readonly IMainAnalyticsController _mainAnalyticsController;
        private readonly IField _field;
        private readonly ITasksManager _tasksManager;
        private readonly LastTargetView _view;
        private readonly ItemsPriority _itemsPriority;
        private readonly IMovesFinder _movesFinder;
        private readonly IBonusesManager _bonusesManager;
        private readonly global::Bonuses.IBonusesHolder _bonusesHolder;

        /// <summary>
        /// Item chosen by the last successful target search. The search helpers only overwrite it
        /// on success, so a failed search leaves the previous value in place.
        /// </summary>
        private BaseItem _lastTarget;
        /// <summary>
        /// Whether the overlay is shown. SwitchScreen uses it to ignore repeated calls with the
        /// same value, and the button callbacks use it to ignore clicks while hidden.
        /// </summary>
        private bool _isScreenActive;

        /// <summary>
        /// Local positions for the message: BOTTOM is used when the target's Row is below 4, TOP
        /// otherwise.
        /// </summary>
        private static Vector3 TOP_MESSAGE_POSITION = new Vector3(5f, 340f, -1f);
        private static Vector3 BOTTOM_MESSAGE_POSITION = new Vector3(5f, -110f, -1f);

        #endregion
        
        /// <summary>
        /// Set to true when CalculateLastTarget shows the overlay; nothing in this class sets it
        /// back to false.
        /// </summary>
        public bool IsLastTargetEventTriggered { get; set; }

        #region Constructor

        /// <summary>
        /// Dependencies are only stored here; nothing is read until Initialize and
        /// CalculateLastTarget run.
        /// </summary>
        public LastTargetController(IMainAnalyticsController mainAnalyticsController, IField field, ITasksManager tasksManager, LastTargetView view,
            ItemsPriority itemsPriority, IMovesFinder movesFinder, IBonusesManager bonusesManager, global::Bonuses.IBonusesHolder bonusesHolder)
        {
            this._mainAnalyticsController = mainAnalyticsController;
            this._field = field;
            this._tasksManager = tasksManager;
            this._view = view;
            this._itemsPriority = itemsPriority;
            this._movesFinder = movesFinder;
            this._bonusesManager = bonusesManager;
            this._bonusesHolder = bonusesHolder;
        }

        #endregion

        /// <summary>
        /// Registers the five handler types with EventSubscriptions and wires the view's buttons to
        /// this controller's callbacks. It must run before the buttons are clicked, since the view
        /// invokes those actions directly.
        /// </summary>
        public void Initialize()
        {
            EventSubscriptions.Add<SingleBonusUsedEventHandler>();
            EventSubscriptions.Add<FieldParentMovesHandler>();            
            EventSubscriptions.Add<OneMoveLeftHandler>();
            EventSubscriptions.Add<UserLostLevelEventHandler>();
            EventSubscriptions.Add<HideScreen>();

            _view.CloseAction = CloseButtonOnClick;
            _view.UseAction = UseButtonOnClick;
        }

        /// <summary>
        /// Removes the same five handler types that Initialize added.
        /// </summary>
        public void Dispose()
        {
            EventSubscriptions.Remove<FieldParentMovesHandler>();
            EventSubscriptions.Remove<UserLostLevelEventHandler>();
            EventSubscriptions.Remove<SingleBonusUsedEventHandler>();
            EventSubscriptions.Remove<OneMoveLeftHandler>();
            EventSubscriptions.Remove<HideScreen>();
        }

        /// <summary>
        /// Shows the overlay only when three conditions hold: the remaining counts of all tasks add
        /// up to exactly 1, a target item is found for that task, and either the target is a rune
        /// or no possible combination touches it.
        /// </summary>
        public void CalculateLastTarget()
        {
            // Example: tasks with 1 and 0 remaining sum to 1 and continue; tasks with 1 and 1
            // remaining sum to 2 and return.
            var sum = 0;
            foreach (var task in _tasksManager.Tasks)
            {
                sum += task.RemainingCount;
            }

            if (sum != 1)
                return;
            
            if (IsLastObjectAvailable())
            {
                if (_lastTarget == null)
                    return;
    
                // Runes skip the combination check, so a found rune always shows the overlay.
                if (_lastTarget.ItemId == ItemId.Rune || !IsCombinationWithLastTargetExist())
                {
                    IsLastTargetEventTriggered = true;
    
                    // The analytics event carries the player's current Single bonus count at the
                    // moment of showing.
                    _mainAnalyticsController.SendLastTargetScreenViewEvent(LastTargetReason.Show, _bonusesHolder.GetBonusCount(BonusId.Single));
                    SwitchScreen(true);
                }
            }
        }

        /// <summary>
        /// Shows or hides the overlay. When value is true, _lastTarget must already be set, because
        /// its coordinates and transform position the mask, message, button and animator.
        /// </summary>
        public void SwitchScreen(bool value)
        {
            if (_isScreenActive == value)
                return;

            _isScreenActive = value;

            if (value)
            {
                // The mask mesh is built around the target's cell coordinates.
                _view.Mask.GenerateMesh(_lastTarget.Coords);

                // A Row below 4 puts the message at y -110, any other row at y 340.
                _view.Message.transform.localPosition = _lastTarget.Coords.Row < 4 ? BOTTOM_MESSAGE_POSITION : TOP_MESSAGE_POSITION;

                // The button sits at the target's height for columns 0 and 8 and 120 units lower
                // for every other column. Example: a target in column 3 at UI y 50 gives button y
                // -70.
                var buttonOffset = 0;
                if (_lastTarget.Coords.Column == 0 || _lastTarget.Coords.Column == 8)
                {
                    buttonOffset = 0;
                }
                else
                {
                    buttonOffset = -120;
                }

                // The target's position is converted from the scene content camera to the UI
                // camera so UI elements line up with the item.
                var targetPosition = TaggedCameras.TransfromPointFromCameraToAnother(_lastTarget.transform.position, TaggedCameraId.SceneContent, TaggedCameraId.SceneUi);
                // Only the button's Y changes; its X keeps whatever the view set.
                _view.UseButton.transform.position = _view.UseButton.transform.position.SetY(targetPosition.y + buttonOffset);

                // Flip animator sprite
                _view.Animator.GetComponent<tk2dSprite>().FlipX = _lastTarget.Coords.Column == 8;
                // Move animator. For the last column it is placed to the left of the target
                var offset = _lastTarget.Coords.Column == 8 ? new Vector3(-19f, 16f, 0f): new Vector3(17f, 16f, 0f);
                _view.Animator.transform.position = TaggedCameras.TransfromPointFromCameraToAnother(_lastTarget.transform.position, TaggedCameraId.SceneContent, TaggedCameraId.SceneUi) + offset;
                
                _view.MaskParentTransform.gameObject.SetActive(value);
                _view.Message.SetActive(value);
                _view.UseButton.SetActive(value);

                // The mask tint is reset to fully transparent before fading to black at alpha 0.3
                // over 0.2 seconds, so every show starts from the same state.
                _view.Mask.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(0f, 0f, 0f, 0f));
                FadeController.TintColorFadeIn(_view.Mask.gameObject, 0.2f, new Color(0f, 0f, 0f, 0.3f), Ease.Linear);

                // Message and button start at zero scale and grow to 1 over 0.2 seconds with an
                // OutBack ease.
                _view.Message.transform.localScale = new Vector3(0f, 0f, 1f);
                _view.Message.transform.DOScale(1f, 0.2f).SetEase(Ease.OutBack);

                _view.UseButton.transform.localScale = new Vector3(0f, 0f, 1f);
                _view.UseButton.transform.DOScale(1f, 0.2f).SetEase(Ease.OutBack);
                
                // The Single bonus stays selected while the overlay is visible; the close callback
                // unselects it again.
                _bonusesManager.SelectBonus(BonusId.Single);
            }
            else
            {
                // Each element shrinks or fades over 0.2 seconds and is deactivated only in its
                // tween's completion callback, so it stays active until its animation ends.
                _view.Message.transform.DOScale(0f, 0.2f).SetEase(Ease.InBack).OnComplete(() => _view.Message.SetActive(false));
                _view.UseButton.transform.DOScale(0f, 0.2f).SetEase(Ease.InBack).OnComplete(() => _view.UseButton.SetActive(false));
                FadeController.TintColorFadeOut(_view.Mask.gameObject, 0.2f, () => _view.Mask.gameObject.SetActive(false));
            }

            // The animator switches immediately in both directions, with no tween.
            _view.Animator.gameObject.SetActive(value);
        }

        /// <summary>
        /// Adds offset to the mask parent's local position on every call, so offsets accumulate
        /// rather than set an absolute position.
        /// </summary>
        public void FixParentPosition(Vector3 offset)
        {
            _view.MaskParentTransform.transform.localPosition += offset;
        }

        /// <summary>
        /// Tells whether the moves finder reports a combination affecting the target. For cat,
        /// bomb, owl, parrot, tile and plate, an entry's Item must sit at the target's coordinates.
        /// For bug, totem, medallion, sand and clover, an entry's own Coords may equal the target's
        /// or be nearby per IsNearby. Every other type, including Rune, returns false.
        /// </summary>
        private bool IsCombinationWithLastTargetExist()
        {
            if (_lastTarget == null)
                return false;
            
            var allPossibleCombinations = _movesFinder.GetAllPossibleCombinations();
            
            switch (_lastTarget.ItemId)
            {
                case ItemId.Cat:
                case ItemId.Bomb:
                case ItemId.Owl:
                case ItemId.Parrot:
                case ItemId.Tile:
                case ItemId.Plate:
                    foreach (var list in allPossibleCombinations)
                    {
                        foreach (var item in list)
                        {
                            if (item.Item.Coords == _lastTarget.Coords)
                                return true;
                        }
                    }

                    return false;
                
                case ItemId.Bug:
                case ItemId.Totem:
                case ItemId.Medallion:
                case ItemId.Sand:
                case ItemId.Clover:
                    foreach (var list in allPossibleCombinations)
                    {
                        foreach (var item in list)
                        {
                            if (item.Coords.IsNearby(_lastTarget.Coords) || item.Coords == _lastTarget.Coords)
                                return true;
                        }
                    }

                    return false;
                
                default:
                    return false;
            }
        }

        #region Callbacks

        /// <summary>
        /// Hides the overlay and clears the Single bonus selection made in SwitchScreen; it is
        /// ignored when the overlay is already hidden.
        /// </summary>
        private void CloseButtonOnClick()
        {
            if (!_isScreenActive)
                return;

            SwitchScreen(false);
            _bonusesManager.UnselectBonus();
        }

        /// <summary>
        /// Hides the overlay and publishes a request to apply the Single bonus to the target's cell
        /// with reason LastTarget. Unlike the close path, it leaves the bonus selection as is.
        /// </summary>
        private void UseButtonOnClick()
        {
            if (!_isScreenActive)
                return;

            SwitchScreen(false);

            EventPublisher.Publish(new UseSingleBonusOnItem(_field.GetCell(_lastTarget.Coords), UseBonusCallReason.LastTarget));
        }

        #endregion

        #region FindLastObject
        /// <summary>
        /// Takes the first task with exactly one object left and dispatches on its TaskId to a
        /// search that sets _lastTarget. The task's SubType is converted to the color, cat type or
        /// medallion enum the search filters by. Unlisted task types return false.
        /// </summary>
        private bool IsLastObjectAvailable()
        {
            var lastTask = _tasksManager.Tasks.FirstOrDefault(c => c.RemainingCount == 1);
            if (lastTask == null)
                return false;
            switch (lastTask.TaskId)
            {
                case TaskId.Bomb:
                     return IsColoredObjectiveAvailable(ItemId.Bomb, lastTask.SubType.ToEnum<ItemColor>());
                
                case TaskId.Owl:
                    return IsColoredObjectiveAvailable(ItemId.Owl, lastTask.SubType.ToEnum<ItemColor>());
                
                case TaskId.Tile:
                    return IsColoredObjectiveAvailable(ItemId.Tile, lastTask.SubType.ToEnum<ItemColor>());
                
                case TaskId.Cat:
                    return IsCatObjectiveAvailable(lastTask.SubType.ToEnum<CatType>());
                
                case TaskId.Medallion:
                    return IsMedallionObjectiveAvailable(lastTask.SubType.ToEnum<MedallionId>());
                
                case TaskId.Plate:
                    return IsObjectiveAvailable(ItemId.Plate, ItemCategory.Substrate);
                
                case TaskId.Sand:
                    return IsObjectiveAvailable(ItemId.Sand, ItemCategory.Blocker);
                
                case TaskId.Rune:
                    return IsObjectiveAvailable(ItemId.Rune, ItemCategory.Main);
                
                case TaskId.Clover:
                    return IsObjectiveAvailable(ItemId.Clover, ItemCategory.Main);
                
                case TaskId.Totem:
                    return IsTotemObjectiveAvailable();
                
                case TaskId.Bug:
                    return IsMovingToTopObjectiveAvailable<Bug>(ItemId.Bug);

                case TaskId.Parrot:
                    return IsColoredMovingToTopObjectiveAvailable<Parrot>(ItemId.Parrot, lastTask.SubType.ToEnum<ItemColor>());
                
                default:
                    return false;
            }
        }
        
        /// <summary>
        /// Picks the first item of this type that the field reports as on top and whose cell is not
        /// under blockers.
        /// </summary>
        private bool IsMovingToTopObjectiveAvailable<TItem>(ItemId itemId) where TItem : BaseItem
        {
            var objects = _field.GetAllMainItems<TItem>(itemId);

            if (objects.Count == 0)
                return false;

            var result = objects.FirstOrDefault(c => _field.IsOnTop(c) && !_field.GetCell(c.Coords).IsUnderBlockers());
            
            if (result != null)
            {
                _lastTarget = result;
                return true;
            }
            
            return false;
        }
        
        /// <summary>
        /// Works like IsMovingToTopObjectiveAvailable after keeping only items of the requested
        /// color; ItemColor.Any skips the color filter.
        /// </summary>
        private bool IsColoredMovingToTopObjectiveAvailable<TItem>(ItemId itemId, ItemColor itemColor) where TItem : BaseItem
        {
            var objects = _field.GetAllMainItems<TItem>(itemId);

            if (objects.Count == 0)
                return false;
            
            if (itemColor != ItemColor.Any)
            {
                objects = objects.Where(c => c.GetColorableProperty().Color == itemColor).ToList();

                if (objects.Count == 0)
                    return false;
            }
            
            var result = objects.FirstOrDefault(c => _field.IsOnTop(c) && !_field.GetCell(c.Coords).IsUnderBlockers());
            
            if (result != null)
            {
                _lastTarget = result;
                return true;
            }
            
            return false;
        }
        
        /// <summary>
        /// For Blocker, the item must be the highest-priority blocker in its cell according to
        /// ItemsPriority. For Main and Substrate, its cell must not be under blockers. Any other
        /// category throws ArgumentOutOfRangeException; the callers here pass only these three.
        /// </summary>
        private bool IsObjectiveAvailable(ItemId itemId, ItemCategory category)
        {
            var objects = _field.GetAllItems<BaseItem>(itemId, category);

            if (objects.Count == 0)
                return false;

            switch (category)
            {
                case ItemCategory.Blocker:
                    // Example: if a cell holds sand and another blocker type with higher priority,
                    // that sand is skipped and the next sand is tried.
                    var result = objects.FirstOrDefault(item => _itemsPriority.GetItemTypeWithMaxPriority(_field.GetCell(item.Coords).Blockers.Select(i => i.Key).ToList()) == item.ItemId);

                    if (result != null)
                    {
                        _lastTarget = result;
                        return true;
                    }

                    return false;

                case ItemCategory.Main:
                case ItemCategory.Substrate:
                    var itemResult = objects.FirstOrDefault(c => !_field.GetCell(c.Coords).IsUnderBlockers());
                    
                    if (itemResult != null)
                    {
                        _lastTarget = itemResult;
                        return true;
                    }
                
                    return false;
                    
                default:
                    throw new ArgumentOutOfRangeException(nameof(category), category, null);
            }
        }

        /// <summary>
        /// Takes main items of the given type, filters them by color unless color is ItemColor.Any,
        /// then picks the first whose cell is not under blockers.
        /// </summary>
        private bool IsColoredObjectiveAvailable(ItemId itemId, ItemColor color)
        {
            var objects = _field.GetAllMainItems<BaseItem>(itemId);

            if (objects.Count == 0)
                return false;
            if (color != ItemColor.Any)
            {
                objects = objects.Where(c => c.GetColorableProperty().Color == color).ToList();
                if (objects.Count == 0)
                    return false;
            }
            
            var result = objects.FirstOrDefault(c => !_field.GetCell(c.Coords).IsUnderBlockers());
                    
            if (result != null)
            {
                _lastTarget = result;
                return true;
            }
                
            return false;
        }

        /// <summary>
        /// A cat qualifies only when it is the highest-priority blocker in its cell, as in the
        /// Blocker branch of IsObjectiveAvailable; CatType.Any skips the type filter.
        /// </summary>
        private bool IsCatObjectiveAvailable(CatType catType)
        {
            var cats = _field.GetAllBlockers<Cat>(ItemId.Cat);
            
            if (cats.Count == 0)
                return false;

            if (catType != CatType.Any )
            {
                cats = cats.Where(c => c.CatType == catType).ToList();
                if (cats.Count == 0)
                    return false;
            }
            
            var result = cats.FirstOrDefault(item => _itemsPriority.GetItemTypeWithMaxPriority(_field.GetCell(item.Coords).Blockers.Select(i => i.Key).ToList()) == item.ItemId);

            if (result != null)
            {
                _lastTarget = result;
                return true;
            }
            
            return false;
        }
        
        /// <summary>
        /// Filters medallions by MedallionId unless it is Any, then picks the first whose cell is
        /// not under blockers.
        /// </summary>
        private bool IsMedallionObjectiveAvailable(MedallionId medallionId)
        {
            var medallions = _field.GetAllMainItems<Medallion>(ItemId.Medallion);

            if (medallions.Count == 0)
                return false;

            if (medallionId != MedallionId.Any)
            {
                medallions = medallions.Where(c => c.MedallionId == medallionId).ToList();
                if (medallions.Count == 0)
                    return false;
            }
            
            var result = medallions.FirstOrDefault(c => !_field.GetCell(c.Coords).IsUnderBlockers());
            
            if (result != null)
            {
                _lastTarget = result;
                return true;
            }
            
            return false;
        }
        
        /// <summary>
        /// Succeeds only when exactly one totem has Level above 0 and that level is 1. Example:
        /// levels 0 and 1 pick the level-1 totem, while levels 1 and 1, or one totem at level 2,
        /// return false.
        /// </summary>
        private bool IsTotemObjectiveAvailable()
        {
            var totems = _field.GetAllBlockers<Totem>(ItemId.Totem);

            if (totems.Count == 0)
                return false;

            var results = totems.Where(c => c.Level > 0).ToList();

            if (results.Count != 1 || results[0].Level > 1)
                return false;
            
            _lastTarget = results[0];
            
            return true;
        }
        #endregion
    }
}
