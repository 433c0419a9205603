/*
 * Runs the match-three turn loop on a 9×9 field. Clicks and drags select an item and swap it with
 * an adjacent one. After the swap animation, combinations are searched, and the swap is reverted
 * if none is found. Found combinations are destroyed in a coroutine, after which MoveItems drops
 * and generates items until a pass changes nothing. OnMoveFinished then checks for new
 * combinations, a win, pending mechanics, a possible move, reshuffles, a clear-field offer or a
 * loss. Every asynchronous step (destruction, mechanics, bonuses, mixing, purchase) comes back
 * through FindCombinationsOrMoveItems. Initialize must run before input arrives and Dispose undoes
 * its subscriptions.
 */
using Game.Bonuses;
using Game.Combinations;
using Game.Combinations.Combos;
using Game.Damage;
using Game.Field.Events;
using Game.Generation;
using Game.Hint;
using Game.Mechanics;
using Game.Mixing;
using Game.Moves;
using Game.Moving;
using Game.MovesToScore;
using Game.Signals;
using Game.Task;
using Game.Tutorials;
using Scenes;
using Sound;
using System;
using System.Collections.Generic;
using System.Linq;
using Windows;
using Windows.BuyBonus;
using Windows.ClearField;
using Windows.Info;
using Windows.LevelDefeat;
using Zenject;

namespace Game.Field
{
    public class FieldController : IInitializable, IDisposable
    {
        private readonly FieldView _view;
        private readonly IMovingController _movingController;
        private readonly SceneParamsHolder _sceneParamsHolder;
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
        /// Raised for item clicks while a bonus is being aimed; subscribed in Initialize and
        /// unsubscribed in Dispose.
        /// </summary>
        private TargetableItemClicked _targetableItemClicked;
        private GameParams _gameParams;
        /// <summary>
        /// The item the player has selected. During a swap, Swap overwrites it and
        /// _secondSelectedItem with the swap pair so the swap-end callbacks can find both items.
        /// </summary>
        private BaseItem _firstSelectedItem;
        private BaseItem _secondSelectedItem;
        /// <summary>
        /// Counts destruction rounds since the board last settled with a possible move, and picks
        /// the combo sound. It is reset only when a possible move is found.
        /// </summary>
        private int _destroyedCombosCount;
        /// <summary>
        /// Counts consecutive reshuffles because no move was possible. The first one shows an info
        /// window, and once it reaches 5 the clear-field offer or a loss follows. It is reset when
        /// a move is found or a clear is bought.
        /// </summary>
        private int _mixingCount;

        public FieldController(FieldView view,
                               IMovingController movingController,
                               SceneParamsHolder sceneParamsHolder,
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
            _sceneParamsHolder = sceneParamsHolder;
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
        /// Registers the three event handlers by type. Dispose removes exactly the same three, so
        /// both lists must be changed together.
        /// </summary>
        public void Initialize()
        {
            EventSubscriptions.Add<EventHandlers.SelectableItemClickHandler>();
            EventSubscriptions.Add<EventHandlers.GenerateRandomSuperTiles>();
            EventSubscriptions.Add<EventHandlers.ClearField>();
            _targetableItemClicked.Event += TargetableItemClick;

            _gameParams = _sceneParamsHolder.GetParams<GameParams>(SceneId.Game);
        }

        public void Dispose()
        {
            EventSubscriptions.Remove<EventHandlers.SelectableItemClickHandler>();
            EventSubscriptions.Remove<EventHandlers.GenerateRandomSuperTiles>();
            EventSubscriptions.Remove<EventHandlers.ClearField>();
            _targetableItemClicked.Event -= TargetableItemClick;
        }

        /// <summary>
        /// Selection state machine for clicks. Input is ignored while control is locked, while a
        /// bonus is selected (TargetableItemClick handles that case) and on blocked cells.
        /// </summary>
        public void ItemClick(BaseItem item)
        {
            if(!_inputController.IsControlAvailable)
            {
                return;
            }

            if(_gameBonusesController.IsBonusSelected)
            {
                return;
            }

            if(_fieldModel.GetCell(item.Coords.I, item.Coords.J).IsUnderBlockers())
            {
                return;
            }

            // No selection yet: select the item and stop any running hint, since the player is
            // acting.
            if(_firstSelectedItem == null)
            {
                _firstSelectedItem = item;
                item.GetSelectableProperty().Select(true);
                SoundPlayer.Play(SoundType.ItemSelect);

                _hintController.StopHint();
                return;
            }

            // Clicking the selected item again cancels the selection and restarts the hint.
            if(_firstSelectedItem == item)
            {
                _firstSelectedItem = null;
                item.GetSelectableProperty().Select(false);

                _hintController.StartHint(4f);
            }
            else if(IsSwapableItems(item, _firstSelectedItem))
            {
                _firstSelectedItem.GetSelectableProperty().Select(false);
                // The clicked item is passed first, so after Swap _firstSelectedItem is the
                // clicked item and _secondSelectedItem is the earlier selection.
                Swap(item, _firstSelectedItem, OnFirstSwapEnded);
            }
            else
            {
                _firstSelectedItem.GetSelectableProperty().Select(false);
                _firstSelectedItem = item;
                item.GetSelectableProperty().Select(true);
                SoundPlayer.Play(SoundType.ItemSelect);
            }
        }

        /// <summary>
        /// Clears the selection highlight and the reference; does nothing when nothing is selected.
        /// </summary>
        public void UnselectItem()
        {
            if(_firstSelectedItem == null)
            {
                return;
            }

            _firstSelectedItem.GetSelectableProperty().Select(false);
            _firstSelectedItem = null;
        }

        /// <summary>
        /// Drag counterpart of ItemClick with the same guards. It acts only when another item is
        /// already selected.
        /// </summary>
        public void ItemEnter(BaseItem item)
        {
            if(!_inputController.IsControlAvailable)
            {
                return;
            }

            if(_gameBonusesController.IsBonusSelected)
            {
                return;
            }

            if(_fieldModel.GetCell(item.Coords.I, item.Coords.J).IsUnderBlockers())
            {
                return;
            }

            if(_firstSelectedItem == null || _firstSelectedItem == item)
            {
                return;
            }

            // Dragging onto a non-adjacent item drops the old selection and makes the entered item
            // the new first selection.
            if(!IsSwapableItems(_firstSelectedItem, item))
            {
                _firstSelectedItem.GetSelectableProperty().Select(false);
                _firstSelectedItem = item;
                return;
            }

            // The entered item is adjacent, so ItemClick takes its swap branch.
            ItemClick(item);
        }

        /// <summary>
        /// Re-entry point of the cascade after mechanics, bonuses, mixing and a bought clear.
        /// Existing combinations are destroyed first, and only when none exist does gravity run.
        /// </summary>
        public void FindCombinationsOrMoveItems()
        {
            var combinationsContainer = _combinationsController.FindCombinations();
            if(combinationsContainer.IsEmpty())
            {
                MoveItems(OnMoveFinished);
            }
            else
            {
                // Destruction is a coroutine, so it is started on the view, and
                // OnCombinationsDestroyed continues the cascade when it ends.
                _view.StartCoroutine(_damageController.Destroy(combinationsContainer, OnCombinationsDestroyed));

                IncreaseAndPlayComboSound();
            }
        }

        /// <summary>
        /// Counterpart of ItemClick: it acts only while a bonus is selected and applies that bonus
        /// to the clicked item. The cascade then resumes through OnBonusUsingFinished.
        /// </summary>
        private void TargetableItemClick(BaseItem item)
        {
            if(!_inputController.IsControlAvailable)
            {
                return;
            }

            if(!_gameBonusesController.IsBonusSelected)
            {
                return;
            }

            _gameBonusesController.UseBonusOnItem(item, OnBonusUsingFinished, UseBonusCallReason.Default);
        }

        /// <summary>
        /// These three callbacks all resume the cascade the same way once their asynchronous step
        /// is done.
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
        /// Runs after the swap animation, with the swapped pair held in _firstSelectedItem and
        /// _secondSelectedItem.
        /// </summary>
        private void OnFirstSwapEnded()
        {
            var combinationsContainer = _combinationsController.FindCombinationsAfterSwap(_firstSelectedItem,
                                                                                          _secondSelectedItem);
            // No combination: play the failure sound and swap the pair back. The selection stays
            // set until OnSecondSwapEnded clears it.
            if(combinationsContainer.IsEmpty())
            {
                SoundPlayer.Play(SoundType.ItemMoveFalse);
                Swap(_secondSelectedItem, _firstSelectedItem, OnSecondSwapEnded);
            }
            else
            {
                // Successful move: clear the selection and reset the mechanics before destruction.
                // The combo counter is still 0 from the last settled board, so this round plays
                // Combo1.
                ResetSelectedItems();
                _mechanicsController.ResetMechanics();

                IncreaseAndPlayComboSound();

                EventPublisher.Publish(new PlayerMadeCombination());

                _view.StartCoroutine(_damageController.Destroy(combinationsContainer, OnCombinationsDestroyed));
            }
        }

        /// <summary>
        /// Destruction is always followed by a gravity pass, and that pass decides what happens
        /// next.
        /// </summary>
        private void OnCombinationsDestroyed()
        {
            MoveItems(OnMoveFinished);
        }

        /// <summary>
        /// Settles the board in the model, then animates everything at once. Each loop runs
        /// straight falls and then generation. If anything was generated, it loops again so new
        /// items fall straight before any diagonal slide is tried. MoveDiag moves at most one item
        /// per call, and straight falls rerun after each slide. The loop ends when nothing was
        /// generated and no slide happened.
        /// </summary>
        private void MoveItems(Action<bool> onMoveFinished)
        {
            _itemsGenerator.ResetColumnHeights();

            var wasMovedOrGenerated = false;
            while(true)
            {
                // Each step is called into its own variable before being OR-ed into the flag, so
                // every step still runs once the flag is already true.
                var isMoveDown = MoveDown();
                wasMovedOrGenerated = wasMovedOrGenerated || isMoveDown;

                var isGenerated = _itemsGenerator.GenerateItems();
                wasMovedOrGenerated = wasMovedOrGenerated || isGenerated;

                if(isGenerated)
                {
                    continue;
                }

                var isMoveDiag = MoveDiag();
                wasMovedOrGenerated = wasMovedOrGenerated || isMoveDiag;

                if(!isMoveDiag)
                {
                    break;
                }
            }
            // All model changes are already done; the moving controller animates the queued moves
            // and then reports whether this pass changed anything.
            _movingController.StartMove(() =>
            {
                onMoveFinished(wasMovedOrGenerated);
            }, MovingType.Move);
        }

        /// <summary>
        /// Repeats gravity passes until one changes nothing, then decides the next state. If new
        /// combinations exist, they are destroyed and the cascade goes on. Otherwise the checks run
        /// in order: a win, unfinished mechanics, and then whether a possible move exists.
        /// </summary>
        private void OnMoveFinished(bool wasMoved)
        {
            if(wasMoved)
            {
                SoundPlayer.Play(SoundType.ItemFall);
                MoveItems(OnMoveFinished);
                return;
            }

            var combinationsContainer = _combinationsController.FindCombinations();
            if(combinationsContainer.IsEmpty())
            {
                if(_taskController.IsWin)
                {
                    // On a win, remaining special items are set off one round at a time through
                    // OnCombinationsDestroyed. When none are left, the remaining moves are turned
                    // into points before WinGame.
                    var superCombinationsContainer = _combinationsController.FindSuperItems();
                    if(!superCombinationsContainer.IsEmpty())
                    {
                        _view.StartCoroutine(_damageController.Destroy(superCombinationsContainer,
                                                                       OnCombinationsDestroyed));
                    }
                    else
                    {
                        _movesToScoreController.AddPointsForMoves(_taskController.WinGame);
                    }
                }
                else if(!_mechanicsController.IsAllMechanicsCompleted())
                {
                    // Pending mechanics run as a coroutine, and OnMechanicFinished resumes the
                    // cascade through FindCombinationsOrMoveItems.
                    _view.StartCoroutine(_mechanicsController.ExecuteMechanics(OnMechanicFinished));
                    return;
                }
                else
                {
                    var possibleMove = _movesFinder.GetFirstPossibleMove();
                    if(possibleMove == null)
                    {
                        // Example: the first stuck board raises the count to 1 and shows the mixer
                        // info window, which reshuffles when closed. Boards 2 to 5 reshuffle
                        // directly. On the sixth the count is already 5, so the clear-field offer
                        // appears, or the level is lost if there are no blockers.
                        if(_mixingCount < 5)
                        {
                            _mixingCount++;
                            if(_mixingCount == 1)
                            {
                                _windowsController.OpenWindow(WindowType.Info,
                                                              new InfoWindowParams(InfoWindowType.Mixer,
                                                                                   OnMixingWindowClosed));
                            }
                            else
                            {
                                OnMixingWindowClosed();
                            }
                        }
                        else
                        {
                            var isOpenWindow = ShowClearFieldWindow();
                            if(!isOpenWindow)
                            {
                                _taskController.LoseGame(LevelLoseContext.EndMoves);
                            }
                        }
                    }
                    else
                    {
                        // A possible move means the board has settled for the player, so the combo
                        // and reshuffle counters start over.
                        _destroyedCombosCount = 0;
                        _mixingCount = 0;

                        if(_movesController.RemainingMoves > 0)
                        {
                            if(_movesController.RemainingMoves == 1)
                            {
                                // Published when exactly one move remains, before the hint or
                                // tutorial step for that move.
                                EventPublisher.Publish(new OneMoveLeft());
                            }

                            if(_tutorialsController.IsTutorial)
                            {
                                _tutorialsController.ShowNextStep();
                            }
                            else
                            {
                                _hintController.StartHint(possibleMove, 4f);
                            }
                        }
                        else
                        {
                            // No moves remain even though a move is possible, so the end-of-moves
                            // window opens instead of a hint.
                            _windowsController.OpenWindow(WindowType.EndMoves, null);
                        }
                    }
                }
            }
            else
            {
                IncreaseAndPlayComboSound();
                _view.StartCoroutine(_damageController.Destroy(combinationsContainer, OnCombinationsDestroyed));
            }
        }

        /// <summary>
        /// Straight fall for the whole field, where larger j is lower on the board. Rows are
        /// scanned from the bottom (j = 8) upward, so lower items have fallen before the items
        /// above them are checked, and a column settles in one call.
        /// </summary>
        private bool MoveDown()
        {
            var wasMoved = false;
            for(var j = 8; j >= 0; j--)
            {
                for(var i = 0; i < 9; i++)
                {
                    var cell = _fieldModel.Cells[i, j];
                    if(cell.Item == null || cell.IsUnderBlockers() || !cell.Item.HasProperty(ItemProperty.Movable))
                    {
                        continue;
                    }

                    var moveInfo = new MoveInfo(cell.Item);

                    // The scan walks down from j + 1. Empty cells become the new target, and cells
                    // with an ItemType.None item are passed over. Unblocked movable items are
                    // passed over without becoming the target. A blocked or immovable item stops
                    // the scan. Example: item at j = 2, empty cells at 3 and 4, immovable item at
                    // 5, so newJ = 4.
                    var newJ = j;
                    for(var k = j + 1; k < 9; k++)
                    {
                        var targetCell = _fieldModel.Cells[i, k];
                        if(targetCell.Item == null)
                        {
                            newJ = k;
                            continue;
                        }

                        if(targetCell.Item.ItemType == ItemType.None)
                        {
                            continue;
                        }

                        if(targetCell.IsUnderBlockers() || !targetCell.Item.HasProperty(ItemProperty.Movable))
                        {
                            break;
                        }
                    }
                    if(newJ == j)
                    {
                        continue;
                    }

                    var moveCoords = new ItemCoords(i, newJ);
                    moveInfo.Positions.Add(moveCoords);

                    // The model is updated right away so later cells in this scan see the new
                    // occupancy. The animation only follows from the queued MoveInfo.
                    _fieldModel.Cells[i, newJ].Item = _fieldModel.Cells[i, j].Item;
                    _fieldModel.Cells[i, j].Item = null;

                    _movingController.AddItemToQueue(moveInfo);

                    wasMoved = true;
                }
            }

            return wasMoved;
        }

        /// <summary>
        /// Diagonal slide, using the same bottom-up scan. Each movable, unblocked item with a row
        /// below it tries down-right first and then down-left. The method returns after the first
        /// successful slide, so MoveItems can rerun the straight falls.
        /// </summary>
        private bool MoveDiag()
        {
            for(var j = 8; j >= 0; j--)
            {
                for(var i = 0; i < 9; i++)
                {
                    var cell = _fieldModel.Cells[i, j];
                    if(cell.Item == null || cell.IsUnderBlockers() || !cell.Item.HasProperty(ItemProperty.Movable))
                    {
                        continue;
                    }

                    var newJ = j + 1;
                    // This rejects positions past the field edge, for example newJ = 9 from the
                    // bottom row.
                    if(!_fieldModel.IsCorrectCoord(newJ))
                    {
                        continue;
                    }

                    var newI = i + 1;
                    if(_fieldModel.IsCorrectCoord(newI) && CheckDiag(cell, i, j, newI, newJ))
                    {
                        return true;
                    }

                    newI = i - 1;
                    if(_fieldModel.IsCorrectCoord(newI) && CheckDiag(cell, i, j, newI, newJ))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Moves the item at (i, j) into the empty diagonal cell (newI, newJ) when the slide is
        /// allowed. checkX is the side neighbour in the same row and checkY is the cell directly
        /// below.
        /// </summary>
        private bool CheckDiag(Cell cell, int i, int j, int newI, int newJ)
        {
            var diagCell = _fieldModel.Cells[newI, newJ];
            if(diagCell.Item != null)
            {
                return false;
            }

            var canMove = false;
            var checkX = _fieldModel.Cells[newI, j];
            var checkY = _fieldModel.Cells[i, newJ];
            // The slide is allowed when the side neighbour is a hole, is empty or holds an
            // unblocked movable item. Failing that, the cell below must be a hole or hold an
            // unblocked movable item. It is refused only when both of these neighbours block.
            if(checkX.IsAnyHole() ||
               checkX.Item == null ||
               (checkX.Item != null && !checkX.IsUnderBlockers() && checkX.Item.HasProperty(ItemProperty.Movable)))
            {
                canMove = true;
            }
            else if(checkY.IsAnyHole())
            {
                canMove = true;
            }
            else if(!checkY.IsUnderBlockers() && checkY.Item.HasProperty(ItemProperty.Movable))
            {
                canMove = true;
            }

            if(canMove)
            {
                // As in MoveDown, the model changes first and the animation is queued with the
                // single diagonal target.
                _fieldModel.Cells[newI, newJ].Item = _fieldModel.Cells[i, j].Item;
                _fieldModel.Cells[i, j].Item = null;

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
        /// Ends a failed swap after the pair has moved back: the selection is cleared and the hint
        /// restarts.
        /// </summary>
        private void OnSecondSwapEnded()
        {
            ResetSelectedItems();
            _hintController.StartHint(4f);
        }

        /// <summary>
        /// Only adjacency is checked here. Whether the swap makes a combination is decided after
        /// the animation, in OnFirstSwapEnded.
        /// </summary>
        private bool IsSwapableItems(BaseItem firstItem, BaseItem secondItem)
        {
            return firstItem.Coords.IsNearby(secondItem.Coords);
        }

        /// <summary>
        /// Queues both moves and exchanges the two items in the field model. The pair is stored as
        /// first and second selection for the swap-end callbacks, and the moving controller calls
        /// callback when the animation ends.
        /// </summary>
        private void Swap(BaseItem firstItem, BaseItem secondItem, Action callback)
        {
            EventPublisher.Publish(new ItemsSwapped(firstItem, secondItem));
            SoundPlayer.Play(SoundType.ItemMove);

            _movingController.AddItemToQueue(new MoveInfo(firstItem, secondItem.Coords));
            _movingController.AddItemToQueue(new MoveInfo(secondItem, firstItem.Coords));

            _fieldModel.GetCell(firstItem.Coords).Item = secondItem;
            _fieldModel.GetCell(secondItem.Coords).Item = firstItem;

            _firstSelectedItem = firstItem;
            _secondSelectedItem = secondItem;

            _movingController.StartMove(callback, MovingType.Move);
        }

        /// <summary>
        /// Example: the third destruction round since the last settled board plays Combo3, and the
        /// sixth and every later round play Combo6.
        /// </summary>
        private void IncreaseAndPlayComboSound()
        {
            _destroyedCombosCount++;
            switch(_destroyedCombosCount)
            {
                case 1:
                    SoundPlayer.Play(SoundType.Combo1);
                    break;
                case 2:
                    SoundPlayer.Play(SoundType.Combo2);
                    break;
                case 3:
                    SoundPlayer.Play(SoundType.Combo3);
                    break;
                case 4:
                    SoundPlayer.Play(SoundType.Combo4);
                    break;
                case 5:
                    SoundPlayer.Play(SoundType.Combo5);
                    break;
                default:
                    SoundPlayer.Play(SoundType.Combo6);
                    break;
            }
        }

        /// <summary>
        /// Offers a paid clear of the most common blocker type. It returns false when there are no
        /// cats, sands or dragons, and the caller then loses the level with EndMoves.
        /// </summary>
        private bool ShowClearFieldWindow()
        {
            var blockers = new Dictionary<ClearFieldType, int>
            {
                { ClearFieldType.Cats, _fieldModel.GetAllBlockers<Cat>(ItemType.Cat).Count },
                { ClearFieldType.Sands, _fieldModel.GetAllBlockers<Sand>(ItemType.Sand).Count },
                { ClearFieldType.Dragon, _fieldModel.GetAllBlockers<Dragon>(ItemType.Dragon).Count }
            };
            var hasBlockersExists = blockers.Any(b => b.Value > 0);
            if(!hasBlockersExists)
            {
                return false;
            }

            // Picks the type with the largest count, with ties going to the first entry
            // FirstOrDefault meets. Example: cats 3, sands 5, dragons 0 gives Sands.
            var clearFieldType = blockers.FirstOrDefault(b => b.Value == blockers.Values.Max()).Key;

            _windowsController.OpenWindow(WindowType.ClearField, 
                                          new ClearFieldWindowParams(clearFieldType, OnClearFieldWindowClosed));

            return true;
        }

        /// <summary>
        /// A purchase publishes the clear and resets the reshuffle count, so up to five reshuffles
        /// are possible again, and then resumes the cascade. A refusal loses the level with a
        /// context matching the offered type, or EndMoves for any other value.
        /// </summary>
        private void OnClearFieldWindowClosed(ClearFieldType clearFieldType, ClearFieldResult result)
        {
            if(result == ClearFieldResult.UserBoughtClearField)
            {
                EventPublisher.Publish(new UserBoughtClearField(clearFieldType));
                _mixingCount = 0;
                FindCombinationsOrMoveItems();
                
                return;
            }

            var context = LevelLoseContext.EndMoves;
            switch(clearFieldType)
            {
                case ClearFieldType.Cats:
                    context = LevelLoseContext.Cats;
                    break;
                case ClearFieldType.Sands:
                    context = LevelLoseContext.Sands;
                    break;
                case ClearFieldType.Dragon:
                    context = LevelLoseContext.Dragon;
                    break;
            }
            _taskController.LoseGame(context);
        }

        /// <summary>
        /// Used both as the info window's close callback and called directly for later reshuffles.
        /// The cascade resumes through OnMixingFinished.
        /// </summary>
        private void OnMixingWindowClosed()
        {
            _mixFieldController.MixField(OnMixingFinished);
        }
    }
}
