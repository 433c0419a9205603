/*
 * Runs the turn loop on a 9 by 9 field. Clicks and drags become selection and adjacent swaps, and
 * a swap stands only if it forms combinations; otherwise it is swapped back. After a kept swap,
 * bonus, mechanic, shuffle or approved clear-field, control cycles through
 * FindCombinationsOrMoveItems, MoveItems and OnMoveFinished, destroying, dropping and generating
 * until a pass changes nothing. The stable field then leads to one of several outcomes: win
 * cleanup, pending mechanics, shuffles, a clear-field offer or a loss, or the next hint.
 * Initialize must run first, since it registers handlers and loads params.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mitaro.TreasureHunters.Game.Bonuses;
using Mitaro.TreasureHunters.Game.Combinations;
using Mitaro.TreasureHunters.Game.Damage;
using Mitaro.TreasureHunters.Game.Field.Events;
using Mitaro.TreasureHunters.Game.Generation;
using Mitaro.TreasureHunters.Game.Hint;
using Mitaro.TreasureHunters.Game.Mechanics;
using Mitaro.TreasureHunters.Game.Mixing;
using Mitaro.TreasureHunters.Game.Moves;
using Mitaro.TreasureHunters.Game.MovesToScore;
using Mitaro.TreasureHunters.Game.Moving;
using Mitaro.TreasureHunters.Game.Signals;
using Mitaro.TreasureHunters.Game.Task;
using Mitaro.TreasureHunters.Game.Tutorials;
using Mitaro.TreasureHunters.Scenes;
using Mitaro.TreasureHunters.Sound;
using Mitaro.TreasureHunters.Windows;
using Mitaro.TreasureHunters.Windows.BuyBonus;
using Mitaro.TreasureHunters.Windows.ClearField;
using Mitaro.TreasureHunters.Windows.Info;
using Mitaro.TreasureHunters.Windows.LevelDefeat;
using JetBrains.Annotations;
using UniRx;
using Zenject;

namespace Mitaro.TreasureHunters.Game.Field
{
    [UsedImplicitly]
    public class FieldController : IInitializable, IDisposable
    {
        private readonly FieldView _view;
        private readonly IMovingController _movingController;
        private readonly SceneParamsRepository _sceneParamsRepository;
        private readonly IWindowsController _windowsController;
        private readonly IFieldModel _fieldModel;
        private readonly ICombinationsController _combinationsController;
        private readonly IDamageController _damageController;
        private readonly IItemsPool _itemsPool;
        private readonly FieldGenerator _fieldGenerator;
        private readonly IMechanicsController _mechanicsController;
        private readonly IGameBonusesController _gameBonusesController;
        private readonly IMixFieldController _mixFieldController;
        private readonly IMovesFinder _movesFinder;
        private readonly HintController _hintController;
        private readonly ITaskController _taskController;
        private readonly IMovesToScoreController _movesToScoreController;
        private readonly ITutorialsController _tutorialsController;
        private readonly IMovesController _movesController;
        private readonly InputController _inputController;
        private readonly IItemsGenerator _itemsGenerator;

        /// <summary>
        /// Subscribed in Initialize and unsubscribed in Dispose; its clicks go to bonus use rather
        /// than to selection.
        /// </summary>
        private TargetableItemClicked _targetableItemClicked;

        private GameParams _gameParams;
        /// <summary>
        /// Holds the highlighted item. During a swap this field and _secondSelectedItem hold the
        /// swapped pair, so OnFirstSwapEnded can test it or swap it back.
        /// </summary>
        private BaseItem _firstSelectedItem;
        private BaseItem _secondSelectedItem;
        /// <summary>
        /// Counts cascade steps since the field last settled with a possible move, and picks the
        /// combo sound.
        /// </summary>
        private int _destroyedCombosCount;
        /// <summary>
        /// Counts consecutive shuffles that found no move. It resets when a move exists or a
        /// clear-field is approved.
        /// </summary>
        private int _mixingCount;

        public FieldController(
            FieldView view,
            IMovingController movingController,
            SceneParamsRepository sceneParamsRepository,
            IWindowsController windowsController,
            IFieldModel fieldModel,
            ICombinationsController combinationsController,
            IDamageController damageController,
            IItemsPool itemsPool,
            FieldGenerator fieldGenerator,
            IMechanicsController mechanicsController,
            IGameBonusesController bonusesController,
            IMixFieldController mixFieldController,
            IMovesFinder movesFinder,
            HintController hintController,
            ITaskController taskController,
            IMovesToScoreController movesToScoreController,
            ITutorialsController tutorialsController, 
            IMovesController movesController, 
            InputController inputController,
            IItemsGenerator itemsGenerator,
            TargetableItemClicked targetableItemClicked)
        {
            _view = view;
            _movingController = movingController;
            _sceneParamsRepository = sceneParamsRepository;
            _windowsController = windowsController;
            _fieldModel = fieldModel;
            _combinationsController = combinationsController;
            _damageController = damageController;
            _itemsPool = itemsPool;
            _fieldGenerator = fieldGenerator;
            _mechanicsController = mechanicsController;
            _gameBonusesController = bonusesController;
            _mixFieldController = mixFieldController;
            _movesFinder = movesFinder;
            _hintController = hintController;
            _taskController = taskController;
            _movesToScoreController = movesToScoreController;
            _tutorialsController = tutorialsController;
            _movesController = movesController;
            _inputController = inputController;
            _itemsGenerator = itemsGenerator;
            _targetableItemClicked = targetableItemClicked;
        }

        /// <summary>
        /// Registers four handlers plus the bonus-target subscription, and Dispose removes exactly
        /// these, so any change must be made in both places.
        /// </summary>
        public void Initialize()
        {
            EventSubscriptions.Add<EventHandlers.SelectableItemClickHandler>();
            EventSubscriptions.Add<EventHandlers.PlaySoundForSuperItemDestroy>();
            EventSubscriptions.Add<EventHandlers.GenerateRandomSuperTiles>();
            EventSubscriptions.Add<EventHandlers.ClearField>();
            _targetableItemClicked.Event += TargetableItemClick;

            _gameParams = _sceneParamsRepository.GetParams<GameParams>(SceneId.Game);
        }

        public void Dispose()
        {
            EventSubscriptions.Remove<EventHandlers.SelectableItemClickHandler>();
            EventSubscriptions.Remove<EventHandlers.PlaySoundForSuperItemDestroy>();
            EventSubscriptions.Remove<EventHandlers.GenerateRandomSuperTiles>();
            EventSubscriptions.Remove<EventHandlers.ClearField>();
            _targetableItemClicked.Event -= TargetableItemClick;
        }

        /// <summary>
        /// Works as a selection state machine with four outcomes. A first click selects and stops
        /// the hint. Clicking the selected item again deselects it and restarts the hint with 4.
        /// Clicking a neighbour swaps the pair, and clicking any other item moves the selection
        /// there. Clicks are ignored while input is locked, while a bonus is armed, or when the
        /// item's cell is under blockers.
        /// </summary>
        public void ItemClick(BaseItem item)
        {
            if (!_inputController.IsControlAvailable)
            {
                return;
            }
            
            if (_gameBonusesController.IsBonusSelected)
            {
                return;
            }

            if (_fieldModel.GetCell(item.Coords.I, item.Coords.J).IsUnderBlockers())
            {
                return;
            }
            
            if (_firstSelectedItem == null)
            {
                _firstSelectedItem = item;
                item.GetSelectableProperty().Select(true);
                SoundController.Play(SoundType.ItemSelect);
                _hintController.StopHint();
            }
            else if (_firstSelectedItem == item)
            {
                _firstSelectedItem = null;
                item.GetSelectableProperty().Select(false);
                _hintController.StartHint(4f);
            }
            else if (IsSwapableItems(item, _firstSelectedItem))
            {
                _firstSelectedItem.GetSelectableProperty().Select(false);
                // The old item loses its highlight, but _firstSelectedItem stays set until Swap
                // overwrites both selected fields with this pair.
                Swap(item, _firstSelectedItem, OnFirstSwapEnded);
            }
            else
            {
                _firstSelectedItem.GetSelectableProperty().Select(false);
                _firstSelectedItem = item;
                item.GetSelectableProperty().Select(true);
                SoundController.Play(SoundType.ItemSelect);
            }
        }

        /// <summary>
        /// Clears the highlight and selection without restarting the hint, and does nothing when no
        /// item is selected.
        /// </summary>
        public void UnselectItem()
        {
            if (_firstSelectedItem == null)
            {
                return;
            }

            _firstSelectedItem.GetSelectableProperty().Select(false);
            _firstSelectedItem = null;
        }

        /// <summary>
        /// Gives drag support. Entering a neighbour of the selected item is handled as a click on
        /// it, which swaps them. Entering any other item unhighlights the old selection and makes
        /// the entered item the selection without highlighting it, so the drag continues from
        /// there.
        /// </summary>
        public void ItemEnter(BaseItem item)
        {
            if (!_inputController.IsControlAvailable)
            {
                return;
            }
            
            if (_gameBonusesController.IsBonusSelected)
            {
                return;
            }
            
            if (_fieldModel.GetCell(item.Coords.I, item.Coords.J).IsUnderBlockers())
            {
                return;
            }
            
            if (_firstSelectedItem == null || _firstSelectedItem == item)
            {
                return;
            }
            
            if (!IsSwapableItems(_firstSelectedItem, item))
            {
                _firstSelectedItem.GetSelectableProperty().Select(false);
                _firstSelectedItem = item;
                return;
            }

            ItemClick(item);
        }

        /// <summary>
        /// Serves as the entry point after bonuses, mechanics, shuffles and an approved
        /// clear-field. If combinations exist they are destroyed and OnCombinationsDestroyed moves
        /// items afterwards; with none, items are moved at once.
        /// </summary>
        public void FindCombinationsOrMoveItems()
        {
            var combinations = _combinationsController.FindCombinations();

            if (combinations.IsEmpty())
            {
                MoveItems(OnMoveFinished);
            }
            else
            {
                // Destruction runs as a coroutine on the view, and this counts as one cascade step
                // for the combo sound.
                _view.StartCoroutine(_damageController.Destroy(combinations, OnCombinationsDestroyed));

                IncreaseAndPlayComboSound();
            }
        }

        /// <summary>
        /// Acts only when a bonus is armed, the reverse of the check in ItemClick. When the bonus
        /// finishes, the cascade is re-entered.
        /// </summary>
        private void TargetableItemClick(BaseItem item)
        {
            if (!_inputController.IsControlAvailable)
            {
                return;
            }

            if (!_gameBonusesController.IsBonusSelected)
            {
                return;
            }

            _gameBonusesController.UseBonusOnItem(item, OnBonusUsingFinished, UseBonusCallReason.Default);
        }

        /// <summary>
        /// The three completion callbacks below all re-enter the cascade the same way.
        /// </summary>
        private void OnMechanicFinished()
        {
            FindCombinationsOrMoveItems();
        }

        private void OnBonusUsingFinished()
        {
            FindCombinationsOrMoveItems();
        }
        
        private void OnMixingFinished()
        {
            FindCombinationsOrMoveItems();
        }

        /// <summary>
        /// Runs after the swap animation and searches for combinations formed by the swapped pair.
        /// With none, Swap is called with the pair reversed, which puts each item back in its cell.
        /// Otherwise the move is committed: selection is cleared, mechanics reset, the combo sound
        /// played and PlayerMadeCombination published before destruction starts.
        /// </summary>
        private void OnFirstSwapEnded()
        {
            var combinations = _combinationsController.FindCombinationsAfterSwap(_firstSelectedItem, _secondSelectedItem);

            if (combinations.IsEmpty())
            {
                SoundController.Play(SoundType.ItemMoveFalse);
                Swap(_secondSelectedItem, _firstSelectedItem, OnSecondSwapEnded);
            }
            else
            {
                ResetSelectedItems();
                _mechanicsController.ResetMechanics();
                IncreaseAndPlayComboSound();
                EventPublisher.Publish(new PlayerMadeCombination());

                _view.StartCoroutine(_damageController.Destroy(combinations, OnCombinationsDestroyed));
            }
        }

        /// <summary>
        /// Once destroyed items are gone, gaps are filled. OnMoveFinished may then find new
        /// combinations and come back here, forming the cascade.
        /// </summary>
        private void OnCombinationsDestroyed()
        {
            MoveItems(OnMoveFinished);
        }

        /// <summary>
        /// Settles the model fully before any animation. It repeats straight drops and generation
        /// until generation adds nothing, then tries one diagonal slide, and loops again if a slide
        /// happened. Each change queues a MoveInfo, and StartMove animates the whole queue before
        /// reporting whether anything changed.
        /// </summary>
        private void MoveItems(Action<bool> onMoveFinished)
        {
            // Column heights are reset once per call, before the first generation pass.
            _itemsGenerator.ResetColumnHeights();

            var wasMovedOrGenerated = false;

            while (true)
            {
                var isMovedDown = false;
                var isGeneratedItems = false;

                isMovedDown = MoveDown();
                wasMovedOrGenerated = wasMovedOrGenerated || isMovedDown;

                isGeneratedItems = _itemsGenerator.GenerateItems();
                wasMovedOrGenerated = wasMovedOrGenerated || isGeneratedItems;

                // After new items appear, the loop restarts with straight drops, so diagonal
                // slides are tried only once a round generates nothing.
                if (isGeneratedItems)
                {
                    continue;
                }

                // MoveDiag moves at most one item, so every diagonal slide is followed by a fresh
                // round of drops and generation.
                isMovedDown = MoveDiag();
                wasMovedOrGenerated = wasMovedOrGenerated || isMovedDown;

                if (!isMovedDown)
                {
                    break;
                }
            }

            // The lambda reads wasMovedOrGenerated when StartMove calls it, after the loop has set
            // its final value.
            _movingController.StartMove(() => { onMoveFinished(wasMovedOrGenerated); }, MovingType.Move);
        }

        /// <summary>
        /// If the last pass changed anything, the field may still hold gaps, so MoveItems runs
        /// again. Only a pass with no change goes on to look for combinations and then decide what
        /// happens next.
        /// </summary>
        private void OnMoveFinished(bool wasMoved)
        {
            if (wasMoved)
            {
                SoundController.Play(SoundType.ItemFall);
                MoveItems(OnMoveFinished);
            }
            else
            {
                var combinations = _combinationsController.FindCombinations();

                if (combinations.IsEmpty())
                {
                    // Once the task is won, leftover super items are destroyed first. Each
                    // destruction loops back through the cascade until none remain, and only then
                    // are points for remaining moves added with WinGame as the callback.
                    if (_taskController.IsWin)
                    {
                        var superItems = _combinationsController.FindSuperItems();

                        if (!superItems.IsEmpty())
                        {
                            _view.StartCoroutine(_damageController.Destroy(superItems, OnCombinationsDestroyed));
                        }
                        else
                        {
                            _movesToScoreController.AddPointsForMoves(_taskController.WinGame);
                        }
                    }
                    else if (!_mechanicsController.IsAllMechanicsCompleted())
                    {
                        // Mechanics still pending run before any move search, and their callback
                        // re-enters the cascade.
                        _view.StartCoroutine(_mechanicsController.ExecuteMechanics(OnMechanicFinished));
                    }
                    else
                    {
                        var items = _movesFinder.GetFirstPossibleMove();

                        if (items == null)
                        {
                            // Up to five shuffles in a row are allowed. Only the first opens the
                            // mixer info window, whose close callback starts the shuffle; later
                            // ones shuffle at once. With the count at 5, the next miss offers the
                            // clear-field window instead, or loses with EndMoves when no cats,
                            // sands or dragons remain.
                            if (_mixingCount < 5)
                            {
                                _mixingCount++;

                                if (_mixingCount == 1)
                                {
                                    _windowsController.OpenWindow(WindowType.Info, new InfoWindowParams(InfoWindowType.Mixer, OnMixingWindowClosed));
                                }
                                else
                                {
                                    OnMixingWindowClosed();
                                }
                            }
                            else
                            {
                                var isCloseToWin = ShowClearFieldWindow();

                                if (!isCloseToWin)
                                {
                                    _taskController.LoseGame(LevelLoseContext.EndMoves);
                                }
                            }
                        }
                        else
                        {
                            // A playable field ends the cascade, so both the combo and shuffle
                            // counters restart here.
                            _destroyedCombosCount = 0;
                            _mixingCount = 0;

                            // With moves left, play is handed back through a tutorial step or a
                            // hint on the found move, and exactly one remaining move also
                            // publishes OneMoveLeft. At zero the EndMoves window opens.
                            if (_movesController.RemainingMoves > 0)
                            {
                                if (_movesController.RemainingMoves == 1)
                                {
                                    EventPublisher.Publish(new OneMoveLeft());
                                }

                                if (_tutorialsController.IsTutorial)
                                {
                                    _tutorialsController.ShowNextStep();
                                }
                                else
                                {
                                    _hintController.StartHint(items, 4);
                                }
                            }
                            else
                            {
                                _windowsController.OpenWindow(WindowType.EndMoves);
                            }
                        }
                    }
                }
                else
                {
                    // A combination formed by falling items counts as another cascade step,
                    // raising the combo sound.
                    IncreaseAndPlayComboSound();
                    _view.StartCoroutine(_damageController.Destroy(combinations, OnCombinationsDestroyed));
                }
            }
        }

        /// <summary>
        /// Drops every movable, unblocked item straight down its column to the lowest empty cell it
        /// can reach. It updates the model and queues moves, and returns whether anything moved.
        /// </summary>
        private bool MoveDown()
        {
            var isMovedDown = false;

            // Larger j is lower on the field, so j runs from 8 to 0 and lower items settle first;
            // items above then fall onto them.
            for (var j = 8; j >= 0; j--)
            {
                for (var i = 0; i < 9; i++)
                {
                    var cell = _fieldModel.Cells[i, j];

                    if (cell.Item == null || cell.IsUnderBlockers() || !cell.Item.HasProperty(ItemProperty.Movable))
                    {
                        continue;
                    }

                    var moveInfo = new MoveInfo(cell.Item);

                    var nextJ = j;

                    // Scans downward, taking each empty cell as the new target and passing over
                    // None-type and movable items. An unmovable item or a cell under blockers
                    // stops the scan. Example: an item at j = 5 with 6 and 7 empty and an
                    // unmovable item at 8 ends with nextJ = 7.
                    for (var tmpJ = j + 1; tmpJ < 9; tmpJ++)
                    {
                        var tmpCell = _fieldModel.Cells[i, tmpJ];

                        if (tmpCell.Item == null)
                        {
                            nextJ = tmpJ;
                        }
                        else if (tmpCell.Item.ItemType != ItemType.None)
                        {
                            if (tmpCell.IsUnderBlockers() || !tmpCell.Item.HasProperty(ItemProperty.Movable))
                            {
                                break;
                            }
                        }
                    }

                    if (nextJ != j)
                    {
                        var path = new ItemCoords(i, nextJ);
                        moveInfo.Positions.Add(path);
                        // The model changes immediately so later cells in this pass see the new
                        // layout; MoveInfo only records the target for animation.
                        _fieldModel.Cells[i, nextJ].Item = _fieldModel.Cells[i, j].Item;
                        _fieldModel.Cells[i, j].Item = null;
                        _movingController.AddItemToQueue(moveInfo);
                        isMovedDown = true;
                    }
                }
            }

            return isMovedDown;
        }

        /// <summary>
        /// Scans rows bottom-up and columns left to right for the first movable, unblocked item
        /// that can slide into an empty cell one row down and one column across. It tries i + 1
        /// before i - 1, moves that single item and returns true.
        /// </summary>
        private bool MoveDiag()
        {
            for (var j = 8; j >= 0; j--)
            {
                for (var i = 0; i < 9; i++)
                {
                    var selectedCell = _fieldModel.Cells[i, j];

                    if (selectedCell.Item == null ||
                        selectedCell.IsUnderBlockers() ||
                        !selectedCell.Item.HasProperty(ItemProperty.Movable))
                    {
                        continue;
                    }

                    var newJ = j + 1;

                    // Items in the bottom row have no row below and are skipped.
                    if (!_fieldModel.IsCorrectCoord(newJ))
                    {
                        continue;
                    }

                    var newI = i + 1;

                    if (_fieldModel.IsCorrectCoord(newI) && CheckDiag(selectedCell, i, j, newI, newJ))
                    {
                        return true;
                    }

                    newI = i - 1;

                    if (_fieldModel.IsCorrectCoord(newI) && CheckDiag(selectedCell, i, j, newI, newJ))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Requires an empty target cell. The slide is allowed when the side cell (newI, j) is a
        /// hole, empty, or holds a movable unblocked item; failing that, when the cell below (i,
        /// newJ) is a hole or holds a movable unblocked item. Example: from (3, 4) to (4, 5), an
        /// unmovable item at (4, 4) still allows the slide if (3, 5) is a hole.
        /// </summary>
        private bool CheckDiag(Cell cell, int i, int j, int newI, int newJ)
        {
            var newCell = _fieldModel.Cells[newI, newJ];

            if (newCell.Item != null)
            {
                return false;
            }

            var isMoved = false;

            var firstAdditionalCell = _fieldModel.Cells[newI, j];

            var secondAdditionalCell = _fieldModel.Cells[i, newJ];

            if (firstAdditionalCell.IsAnyHole())
            {
                isMoved = true;
            }
            else if (firstAdditionalCell.Item == null)
            {
                isMoved = true;
            }
            else if (firstAdditionalCell.Item != null && 
                     !firstAdditionalCell.IsUnderBlockers() &&
                     firstAdditionalCell.Item.HasProperty(ItemProperty.Movable))
            {
                isMoved = true;
            }
            else if (secondAdditionalCell.IsAnyHole())
            {
                isMoved = true;
            }
            else if (!secondAdditionalCell.IsUnderBlockers() && 
                     secondAdditionalCell.Item.HasProperty(ItemProperty.Movable))
            {
                isMoved = true;
            }

            if (isMoved)
            {
                _fieldModel.Cells[newI, newJ].Item = _fieldModel.Cells[i, j].Item;
                _fieldModel.Cells[i, j].Item = null;
                // The MoveInfo carries the single diagonal target for the animation queue.
                var moveInfo = new MoveInfo(_fieldModel.Cells[newI, newJ].Item, new ItemCoords(newI, newJ));
                _movingController.AddItemToQueue(moveInfo);
                return true;
            }

            return false;
        }

        private void ResetSelectedItems()
        {
            _firstSelectedItem = null;
            _secondSelectedItem = null;
        }

        /// <summary>
        /// Runs once the failed swap has been reversed; the pair is cleared and the hint restarts
        /// with 4.
        /// </summary>
        private void OnSecondSwapEnded()
        {
            ResetSelectedItems();
            _hintController.StartHint(4);
        }

        /// <summary>
        /// Only checks adjacency; callers handle input locks, bonuses and blockers.
        /// </summary>
        private bool IsSwapableItems(BaseItem firstItem, BaseItem secondItem)
        {
            return firstItem.Coords.IsNearby(secondItem.Coords);
        }

        /// <summary>
        /// Queues both move animations from each item's current Coords, then exchanges the two
        /// cells' items in the model, and starts the move with the given callback.
        /// </summary>
        private void Swap(BaseItem firstItem, BaseItem secondItem, Action callback)
        {
            EventPublisher.Publish(new ItemsSwapped(firstItem, secondItem));

            SoundController.Play(SoundType.ItemMove);
            _movingController.AddItemToQueue(new MoveInfo(firstItem, secondItem.Coords));
            _movingController.AddItemToQueue(new MoveInfo(secondItem, firstItem.Coords));

            _fieldModel.GetCell(firstItem.Coords).Item = secondItem;
            _fieldModel.GetCell(secondItem.Coords).Item = firstItem;

            // The pair is recorded so OnFirstSwapEnded can test it and, on failure, reverse it.
            _firstSelectedItem = firstItem;
            _secondSelectedItem = secondItem;

            _movingController.StartMove(callback, MovingType.Move);
        }

        /// <summary>
        /// Each cascade step plays the next combo sound: 1 through 5 map to Combo1 to Combo5, and
        /// every step from the sixth on plays Combo6.
        /// </summary>
        private void IncreaseAndPlayComboSound()
        {
            _destroyedCombosCount++;
            
            switch (_destroyedCombosCount)
            {
                case 1:
                    SoundController.Play(SoundType.Combo1);
                    break;
                    
                case 2:
                    SoundController.Play(SoundType.Combo2);
                    break;
                
                case 3:
                    SoundController.Play(SoundType.Combo3);
                    break;
                
                case 4:
                    SoundController.Play(SoundType.Combo4);
                    break;
                
                case 5:
                    SoundController.Play(SoundType.Combo5);
                    break;
                
                default:
                    SoundController.Play(SoundType.Combo6);
                    break;                    
            }
        }

        /// <summary>
        /// Counts cats, sands and dragons on the field. With none it returns false, and the caller
        /// then loses with EndMoves. Otherwise it offers clearing the most common kind, so cats 3,
        /// sands 5, dragons 0 offers Sands; on a tie, the first entry the dictionary enumerates
        /// wins.
        /// </summary>
        private bool ShowClearFieldWindow()
        {
            var blockers = new Dictionary<ClearFieldType, int>
            {
                {ClearFieldType.Cats, _fieldModel.GetAllBlockers<Cat>(ItemType.Cat).Count},
                {ClearFieldType.Sands, _fieldModel.GetAllBlockers<Sand>(ItemType.Sand).Count},
                {ClearFieldType.Dragon, _fieldModel.GetAllBlockers<Dragon>(ItemType.Dragon).Count},
            };

            if (!blockers.Any(b => b.Value > 0))
            {
                return false;
            }

            var clearFieldType = blockers.FirstOrDefault(b => b.Value == blockers.Values.Max()).Key;
            _windowsController.OpenWindow(WindowType.ClearField,
                new ClearFieldWindowParams(clearFieldType, OnClearFieldWindowClosed));
            return true;
        }

        /// <summary>
        /// Approval publishes UserBoughtClearField for the ClearField handler, resets the shuffle
        /// count so five more shuffles are possible, and restarts the cascade. Declining loses with
        /// the context matching the offered type, falling back to EndMoves only for a type not
        /// listed.
        /// </summary>
        private void OnClearFieldWindowClosed(ClearFieldType clearFieldType, ClearFieldResult result)
        {
            if (result == ClearFieldResult.Approve)
            {
                EventPublisher.Publish(new UserBoughtClearField(clearFieldType));
                _mixingCount = 0;
                FindCombinationsOrMoveItems();
            }
            else
            {
                var levelLoseContext = LevelLoseContext.EndMoves;

                switch (clearFieldType)
                {
                    case ClearFieldType.Cats:
                        levelLoseContext = LevelLoseContext.Cats;
                        break;
                    
                    case ClearFieldType.Sands:
                        levelLoseContext = LevelLoseContext.Sands;
                        break;
                    
                    case ClearFieldType.Dragon:
                        levelLoseContext = LevelLoseContext.Dragon;
                        break;
                }

                _taskController.LoseGame(levelLoseContext);
            }
        }

        /// <summary>
        /// Also called directly for every shuffle after the first, and the shuffle's completion
        /// re-enters the cascade.
        /// </summary>
        private void OnMixingWindowClosed()
        {
            _mixFieldController.MixField(OnMixingFinished);
        }
    }
}
