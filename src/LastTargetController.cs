/*
 * When exactly one unit of level target remains, finds a field item that satisfies it and, if no
 * available combination reaches that item, shows a hint screen pointing at it with the single
 * bonus selected. CalculateLastTarget drives the check: IsLastObjectAvailable picks the item by
 * task type and stores it in _lastTarget, IsCombinationWithLastTargetExist tests it against the
 * moves finder, and SwitchScreen places the mask, message, button and animator around it.
 * Initialize wires the view's button actions, so it must run before those buttons are clicked.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using Zenject;

public class LastTargetController : IDisposable, IInitializable, ITickable
{
    private readonly IAnalyticsController _analyticsController;

    private readonly Field _field;
    private readonly ITaskController _taskController;

    private readonly LastTargetView _view;

    private readonly ItemsPriority _itemsPriority;

    private readonly IWindowsController _windowsController;
    private readonly IMovesFinder _movesFinder;
    private readonly IBonusesController _bonusesController;

    /// <summary>
    /// Set only as a side effect of an availability check that returns true, and read by
    /// SwitchScreen and the Use button, so it holds the item from the last successful check.
    /// </summary>
    private BaseItem _lastTarget;
    private ItemCoords _testCoords = new ItemCoords(0, 0);

    private static UnityEngine.Vector3 TOP_MESSAGE_POSITION = new UnityEngine.Vector3(5, 340, -1);
    private static UnityEngine.Vector3 BOTTOM_MESSAGE_POSITION= new UnityEngine.Vector3(5, -110, -1);

    /// <summary>
    /// Raised when the hint screen is shown; nothing in this class resets it.
    /// </summary>
    public bool IsLastTargetEventTriggered { get; set; }

    public LastTargetController(IAnalyticsController analyticsController, Field field, ITaskController taskController, LastTargetView view,
        ItemsPriority itemsPriority, IWindowsController windowsController, IMovesFinder movesFinder, IBonusesController bonusesController)
    {
        _analyticsController = analyticsController;
        _field = field;
        _taskController = taskController;
        _view = view;
        _itemsPriority = itemsPriority;
        _windowsController = windowsController;
        _movesFinder = movesFinder;
        _bonusesController = bonusesController;
    }

    public void Initialize()
    {
        EventSubscriptions.Add<EventHandlers.LastTargetEventHandlers.SingleBonusUsedEventHandler>();

        _view.CloseAction = CloseButtonOnClick;
        _view.UseAction = UseButtonOnClick;
    }

    public void Dispose()
    {
        EventSubscriptions.Remove<EventHandlers.LastTargetEventHandlers.SingleBonusUsedEventHandler>();
    }

    public void Tick()
    {
    }

    /// <summary>
    /// Exits unless remaining target quantities sum to exactly one; e.g. targets of 1 and 0 pass, 1
    /// and 1 do not.
    /// </summary>
    public void CalculateLastTarget()
    {
        if (_taskController.CurrentTargets.Sum(c => c.Quantity) != 1)
        {
            return;
        }

        if (IsLastObjectAvailable())
        {
            if (_lastTarget == null)
            {
                return;
            }

            // Rune targets are shown without checking combinations; other types only when no
            // combination reaches the target.
            if (_lastTarget.ItemType == ItemType.Rune || !IsCombinationWithLastTargetExist())
            {
                IsLastTargetEventTriggered = true;
                _analyticsController.SendLastTargetScreenViewEvent(LastTargetReason.Show, UserDataHolder.GetBonus(BonusType.Single));
                SwitchScreen(true);
            }
        }
    }

    public void SwitchScreen(bool value)
    {
        if (value)
        {
            _view.Mask.GenerateMesh(_lastTarget.Coords);
            // The message goes to the top position when J is 4 or more and to the bottom
            // otherwise.
            _view.Message.transform.localPosition = _lastTarget.Coords.J >= 4 ? TOP_MESSAGE_POSITION : BOTTOM_MESSAGE_POSITION;
            int offset = _lastTarget.Coords.I == 0 || _lastTarget.Coords.I == 8 ? 0 : -120;
            _view.UseButton.transform.position = _view.UseButton.transform.position.SetY(_lastTarget.transform.position.y + offset);
            _view.Animator.GetComponent<tk2dSprite>().FlipX = _lastTarget.Coords.I == 8;
            UnityEngine.Vector3 animatorOffset = _lastTarget.Coords.I != 8 ?
                new UnityEngine.Vector3(17, 16, 0) :
                new UnityEngine.Vector3(-19, 16, 0);
            _view.Animator.transform.position = _view.Animator.transform.position.SetXY(_lastTarget.transform.position.x - 3000, _lastTarget.transform.position.y) + animatorOffset;
            _view.MaskParentTransform.gameObject.SetActive(value);
            _view.Message.SetActive(value);
            _view.UseButton.SetActive(value);
            // The tint starts fully transparent so the fade-in runs from alpha 0 to 0.3.
            _view.Mask.GetComponent<UnityEngine.Renderer>().material.SetColor("_TintColor", new UnityEngine.Color(0, 0, 0, 0));
            FadeController.BackgroundFadeIn(_view.Mask.gameObject, 0.2f, new UnityEngine.Color(0, 0, 0, 0.3f), Ease.Linear);
            // Message and button start at zero scale and pop to full size with an overshooting
            // ease.
            _view.Message.transform.localScale = new UnityEngine.Vector3(0, 0, 1);
            _view.Message.transform.DOScale(1, 0.2f).SetEase(Ease.OutBack);
            _view.UseButton.transform.localScale = new UnityEngine.Vector3(0, 0, 1);
            _view.UseButton.transform.DOScale(1, 0.2f).SetEase(Ease.OutBack);

            // Selected here and unselected by the close handler.
            _bonusesController.SelectBonus(BonusType.Single);
        }
        else
        {
            // Hiding deactivates each object only after its scale or fade tween completes.
            _view.Message.transform.DOScale(0, 0.2f).SetEase(Ease.InBack).OnComplete(() => _view.Message.SetActive(false));
            _view.UseButton.transform.DOScale(0, 0.2f).SetEase(Ease.InBack).OnComplete(() => _view.UseButton.SetActive(false));
            FadeController.BackgroundFadeOut(_view.Mask.gameObject, 0.2f, () => _view.Mask.gameObject.SetActive(false));
        }

        // The animator is toggled directly in both branches, without a tween.
        _view.Animator.gameObject.SetActive(value);
    }

    public void FixParentPosition(UnityEngine.Vector3 offset)
    {
        _view.MaskParentTransform.transform.localPosition += offset;
    }

    /// <summary>
    /// Tile, plate, cat, bomb, owl and parrot targets need a combination containing an item at the
    /// target's own coordinates; bug, totem, medallion, sand and clover targets only need a
    /// combination item next to them per IsNearby. Any other type, or a null target, gives false.
    /// </summary>
    private bool IsCombinationWithLastTargetExist()
    {
        if (_lastTarget == null)
        {
            return false;
        }

        var combinationsList = _movesFinder.GetAllPossibleCombinations();

        switch (_lastTarget.ItemType)
        {
            case ItemType.Tile:
            case ItemType.Plate:
            case ItemType.Cat:
            case ItemType.Bomb:
            case ItemType.Owl:
            case ItemType.Parrot:
                {
                    foreach (var combination in combinationsList)
                    {
                        foreach (var item in combination)
                        {
                            if (item.Coords == _lastTarget.Coords)
                            {
                                return true;
                            }
                        }
                    }

                    return false;
                }
            case ItemType.Bug:
            case ItemType.Totem:
            case ItemType.Medallion:
            case ItemType.Sand:
            case ItemType.Clover:
                {
                    foreach (var combination in combinationsList)
                    {
                        foreach (var item in combination)
                        {
                            if (item.Coords.IsNearby(_lastTarget.Coords))
                            {
                                return true;
                            }
                        }
                    }

                    return false;
                }
        }

        return false;
    }

    private void CloseButtonOnClick()
    {
        SwitchScreen(false);
        _bonusesController.UnselectBonus();
    }

    private void UseButtonOnClick()
    {
        SwitchScreen(false);
        // Reads _lastTarget after SwitchScreen(false), so it still refers to the item from the
        // last check.
        EventPublisher.Publish(new Events.GameEvents.UseSingleBonusOnItem(_lastTarget, Windows.UseBonusCallReason.LastTarget));
    }

    /// <summary>
    /// Uses the first target whose remaining quantity is 1 and delegates to a check for its task
    /// type; each check stores the chosen item in _lastTarget on success. Task types without a case
    /// return false.
    /// </summary>
    private bool IsLastObjectAvailable()
    {
        var resultTarget = _taskController.CurrentTargets.FirstOrDefault(c => c.Quantity == 1);

        if (resultTarget == null)
        {
            return false;
        }

        switch (resultTarget.Type)
        {
            case TaskType.Bomb:
                {
                    return IsColoredObjectiveAvailable(ItemType.Bomb, resultTarget.Color);
                }
            case TaskType.Owl:
                {
                    return IsColoredObjectiveAvailable(ItemType.Owl, resultTarget.Color);
                }
            case TaskType.Tile:
                {
                    return IsColoredObjectiveAvailable(ItemType.Tile, resultTarget.Color);
                }
            case TaskType.Parrot:
                {
                    // The && order matters: IsColoredObjectiveAvailable sets _lastTarget first, so
                    // IsOnTop tests the parrot just found, and it is not evaluated when none was
                    // found.
                    return IsColoredObjectiveAvailable(ItemType.Parrot, resultTarget.Color) && _field.IsOnTop(_lastTarget);
                }
            case TaskType.Cats:
                {
                    return IsCatObjectiveAvailable(ItemType.Cat, (resultTarget as CatLevelTarget).CatType);
                }
            case TaskType.Medallion:
                {
                    return IsMedallionObjectiveAvailable(ItemType.Medallion, (resultTarget as MedallionLevelTarget).MedallionType);
                }
            case TaskType.Plate:
                {
                    return IsObjectiveAvailable(ItemType.Plate, ItemCategory.Substrate);
                }
            case TaskType.Sand:
                {
                    return IsObjectiveAvailable(ItemType.Sand, ItemCategory.Blocker);
                }
            case TaskType.Rune:
                {
                    return IsObjectiveAvailable(ItemType.Rune, ItemCategory.Main);
                }
            case TaskType.Clover:
                {
                    return IsObjectiveAvailable(ItemType.Clover, ItemCategory.Main);
                }
            case TaskType.Totem:
                {
                    return IsTotemObjectiveAvailable();
                }
            case TaskType.Bug:
                {
                    var items = _field.GetAllMainItems<Bug>(ItemType.Bug);

                    if (items.Count == 0)
                    {
                        return false;
                    }

                    // Only a bug that is on top and not covered by blockers counts; the first such
                    // bug is chosen.
                    var bug = items.FirstOrDefault(c => _field.IsOnTop(c) && !_field.GetCell(c.Coords).IsUnderBlockers());

                    if (bug != null)
                    {
                        _lastTarget = bug;
                        return true;
                    }

                    return false;
                }
        }

        return false;
    }

    /// <summary>
    /// For the blocker category an item counts only if its type wins GetItemTypeWithMaxPriority
    /// among the blocker keys of its cell, i.e. it outranks the other blockers there; for other
    /// categories the cell must have no blockers over it.
    /// </summary>
    private bool IsObjectiveAvailable(ItemType itemType, ItemCategory category)
    {
        var items = _field.GetAllItems<BaseItem>(itemType, category);
        if (items.Count == 0)
        {
            return false;
        }

        if (category == ItemCategory.Blocker)
        {
            var foundedItem = items.FirstOrDefault(item => _itemsPriority.GetItemTypeWithMaxPriority(_field.GetCell(item.Coords).Blockers.Select(i => i.Key).ToList()) == item.ItemType);

            if (foundedItem != null)
            {
                _lastTarget = foundedItem;
                return true;
            }
            
            return false;
        }
        else
        {
            var foundedItem = items.FirstOrDefault(c => !_field.GetCell(c.Coords).IsUnderBlockers());
            if (foundedItem != null)
            {
                _lastTarget = foundedItem;
                return true;
            }

            return false;
        }
    }

    private bool IsColoredObjectiveAvailable(ItemType itemType, ItemColor color)
    {
        var items = _field.GetAllMainItems<BaseItem>(itemType);
        if (items.Count == 0)
        {
            return false;
        }

        // ItemColor.Any skips the filter, so any colour of the item type qualifies.
        if (color != ItemColor.Any)
        {
            items = items.Where(c => c.GetColorableProperty().Color == color).ToList();
            if (items.Count == 0)
            {
                return false;
            }
        }

        var foundedItem = items.FirstOrDefault(c => !_field.GetCell(c.Coords).IsUnderBlockers());
        if (foundedItem != null)
        {
            _lastTarget = foundedItem;
            return true;
        }

        return false;
    }

    private bool IsCatObjectiveAvailable(ItemType itemType, CatType catType)
    {
        var items = _field.GetAllBlockers<Cat>(ItemType.Cat);
        if (items.Count == 0)
        {
            return false;
        }

        if (catType != CatType.Any)
        {
            items = items.Where(c => c.CatData.CatType == catType).ToList();
            if (items.Count == 0)
            {
                return false;
            }
        }

        // Cats are fetched as blockers, so the same priority rule as blocker objectives picks the
        // first cat that outranks the other blockers in its cell.
        var foundedItem = items.FirstOrDefault(item => _itemsPriority.GetItemTypeWithMaxPriority(_field.GetCell(item.Coords).Blockers.Select(i => i.Key).ToList()) == item.ItemType);
        if (foundedItem != null)
        {
            _lastTarget = foundedItem;
            return true;
        }

        return false;
    }

    private bool IsMedallionObjectiveAvailable(ItemType itemType, MedallionType medallionType)
    {
        var items = _field.GetAllMainItems<Medallion>(ItemType.Medallion);
        if (items.Count == 0)
        {
            return false;
        }

        if (medallionType != MedallionType.Any)
        {
            items = items.Where(c => c.MedallionType == medallionType).ToList();
            if (items.Count == 0)
            {
                return false;
            }
        }

        var foundedItem = items.FirstOrDefault(c => !_field.GetCell(c.Coords).IsUnderBlockers());
        if (foundedItem != null)
        {
            _lastTarget = foundedItem;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Succeeds only when exactly one totem has a level above zero and that level is 1; e.g. levels
    /// 0 and 1 pass, levels 1 and 1 or 0 and 2 fail.
    /// </summary>
    private bool IsTotemObjectiveAvailable()
    {
        var items = _field.GetAllBlockers<Totem>(ItemType.Totem);
        if (items.Count == 0)
        {
            return false;
        }

        var foundedItems = items.Where(c => c.Level > 0).ToList();
        if (foundedItems.Count != 1)
        {
            return false;
        }

        if (foundedItems[0].Level > 1)
        {
            return false;
        }

        _lastTarget = foundedItems[0];
        return true;
    }
}
