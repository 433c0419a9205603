/*
 * Drives the player's turn on the match-three board: it turns clicks and drags into a selection
 * and a swap, then runs a cascade of match damage, falling, refilling and end-of-turn checks until
 * the board settles. Input enters through ItemClick and ItemEnter, or through TargetableItemClick
 * while a bonus is selected, and a swap that makes no match is animated back. Each later stage
 * ends in a callback that re-enters FindCombinationsOrMoveItems, MoveItems or OnMoveFinished, so
 * the cascade is a chain of callbacks rather than one loop. Item moves are written into the field
 * model at once and queued on the moving controller, which animates them when StartMove is called.
 * Shared state is the current selection, a combo count that picks the combo sound, and a count of
 * reshuffles in a row that leads to the clear-field offer.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Game_Legacy.Bonuses;
using Game_Legacy.Damage;
using Game_Legacy.GameField.Events;
using Game_Legacy.GameField.EventHandlers;
using Game_Legacy.GameField.Signals;
using Game_Legacy.Hint;
using Game_Legacy.Matches;
using Game_Legacy.Mechanics;
using Game_Legacy.Mixing;
using Match3.Extensions;
using Game_Legacy.Moves;
using Game_Legacy.Moving;
using Game_Legacy.MovesToScore;
using Game_Legacy.Signals;
using Game_Legacy.Tasks;
using Game_Legacy.Tutorials;
using Scenes;
using Scenes.Match3;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using Scenes_Legacy;
using Sounds;
using DrareRen.Match3;
using Windows_Legacy;
using Windows_Legacy.BuyBonus;
using Windows_Legacy.ClearField;
using Windows_Legacy.Info;
using Windows_Legacy.LevelDefeat;
using Zenject;

namespace Game_Legacy.GameField
{
	public class FieldController : IInitializable, IDisposable
	{
		private readonly FieldView _view;
		private readonly IMovingController _movingController;
		private readonly IField _field;
		private readonly IMatchesFinder _matchesFinder;
		private readonly IDamageDealer _damageDealer;
		private readonly IMechanicsController _mechanicsController;
		private readonly IBonusesManager _bonusesManager;
		private readonly IMixFieldController _mixFieldController;
		private readonly IMovesFinder _movesFinder;
		private readonly HintController _hintController;
		private readonly ITasksManager _tasksManager;
		private readonly MovesToScoreConverter _movesToScoreConverter;
		private readonly ITutorialsManager _tutorialsManager;
		private readonly IMovesController _movesController;
		private readonly InputController _inputController;
		private readonly IItemsGenerator _itemsGenerator;
		
		/// <summary>
		/// Initialize combines TargetableItemClick into this delegate and Dispose removes it again.
		/// </summary>
		private TargetableItemClicked _targetableItemClicked;
		/// <summary>
		/// Holds the highlighted item; during a swap these two fields hold the clicked item and the
		/// earlier selection, which OnFirstSwapEnded needs to look for matches and to swap back.
		/// </summary>
		private BaseItem _firstSelectedItem;
		private BaseItem _secondSelectedItem;
		/// <summary>
		/// Match rounds since the board last settled with a possible move; it is reset at that
		/// point and selects the combo sound.
		/// </summary>
		private int _destroyedCombosCount;
		/// <summary>
		/// Reshuffles made in a row without the board gaining a possible move; reset when a move
		/// exists or a clear field is bought.
		/// </summary>
		private int _mixingCount;

		public FieldController(FieldView view,
			IMovingController movingController,
			IField field,
			IMatchesFinder matchesFinder,
			IDamageDealer damageDealer,
			IMechanicsController mechanicsController,
			IBonusesManager bonusesManager,
			IMixFieldController mixFieldController,
			IMovesFinder movesFinder,
			HintController hintController,
			ITasksManager tasksManager,
			MovesToScoreConverter movesToScoreConverter,
			ITutorialsManager tutorialsManager,
			IMovesController movesController,
			InputController inputController,
			IItemsGenerator itemsGenerator,
			TargetableItemClicked targetableItemClicked)
		{
			_view = view;
			_movingController = movingController;
			_field = field;
			_matchesFinder = matchesFinder;
			_damageDealer = damageDealer;
			_mechanicsController = mechanicsController;
			_bonusesManager = bonusesManager;
			_mixFieldController = mixFieldController;
			_movesFinder = movesFinder;
			_hintController = hintController;
			_tasksManager = tasksManager;
			_movesToScoreConverter = movesToScoreConverter;
			_tutorialsManager = tutorialsManager;
			_movesController = movesController;
			_inputController = inputController;
			_itemsGenerator = itemsGenerator;
			_targetableItemClicked = targetableItemClicked;
		}

		public void Initialize()
		{
			EventSubscriptions.Add<SelectableItemClickHandler>();
			EventSubscriptions.Add<GenerateRandomSuperTiles>();
			EventSubscriptions.Add<ClearField>();

			_targetableItemClicked += TargetableItemClick;
			SceneParamsHolder.GetParams<GameParams>(SceneId.Match3);
		}

		public void Dispose()
		{
			EventSubscriptions.Remove<SelectableItemClickHandler>();
			EventSubscriptions.Remove<GenerateRandomSuperTiles>();
			EventSubscriptions.Remove<ClearField>();

			_targetableItemClicked -= TargetableItemClick;
		}

		/// <summary>
		/// A click is ignored while input is locked, while a bonus is selected (those clicks go to
		/// TargetableItemClick), or when the item's cell is under blockers. Otherwise it selects,
		/// deselects, swaps with a neighbour or moves the selection.
		/// </summary>
		public void ItemClick(BaseItem item)
		{
			if (!_inputController.IsControlAvailable)
				return;

			if (_bonusesManager.IsBonusSelected)
				return;

			var cell = _field.GetCell(item.Coords.Column, item.Coords.Row);

			if (cell.IsUnderBlockers())
				return;

			if (_firstSelectedItem == null)
			{
				_firstSelectedItem = item;
				item.GetSelectableProperty().Select(true);

				SoundsPlayer.Play(SoundId.ItemSelect);
				_hintController.StopHint();

				return;
			}

			if (_firstSelectedItem == item)
			{
				_firstSelectedItem = null;
				item.GetSelectableProperty().Select(false);
				// Deselecting restarts the hint that was stopped when the item was selected.
				_hintController.StartHint(4f);

				return;
			}

			// An edge between the two items cancels the selection instead of moving it to the
			// clicked item.
			if (_field.ContainsEdgesBetweenItems(_firstSelectedItem, item))
			{
				_firstSelectedItem.GetSelectableProperty().Select(false);
				_firstSelectedItem = null;

				return;
			}

			// The clicked item is passed first, so after Swap it becomes _firstSelectedItem and
			// the earlier selection becomes _secondSelectedItem.
			if (IsSwapableItems(item, _firstSelectedItem))
			{
				_firstSelectedItem.GetSelectableProperty().Select(false);

				Swap(item, _firstSelectedItem, OnFirstSwapEnded);

				return;
			}

			// A click on an item that is not nearby moves the selection to it.
			_firstSelectedItem.GetSelectableProperty().Select(false);
			_firstSelectedItem = item;
			item.GetSelectableProperty().Select(true);
			SoundsPlayer.Play(SoundId.ItemSelect);
		}

		/// <summary>
		/// Drops the highlight without starting a hint; does nothing when no item is selected.
		/// </summary>
		public void UnselectItem()
		{
			if (_firstSelectedItem == null)
				return;

			_firstSelectedItem.GetSelectableProperty().Select(false);
			_firstSelectedItem = null;
		}

		/// <summary>
		/// Handles the pointer entering an item while another is selected, so a drag onto a
		/// neighbour swaps through ItemClick and a drag elsewhere hands the selection to the
		/// entered item.
		/// </summary>
		public void ItemEnter(BaseItem item)
		{
			if (!_inputController.IsControlAvailable)
				return;

			if (_bonusesManager.IsBonusSelected)
				return;

			var cell = _field.GetCell(item.Coords.Column, item.Coords.Row);

			if (cell.IsUnderBlockers())
				return;

			if (_firstSelectedItem == null || _firstSelectedItem == item)
				return;

			if (!IsSwapableItems(_firstSelectedItem, item))
			{
				_firstSelectedItem.GetSelectableProperty().Select(false);
				_firstSelectedItem = item;

				return;
			}

			ItemClick(item);
		}

		/// <summary>
		/// Starts a cascade round: with no matches it goes straight to falling, otherwise it
		/// damages the matches and falls afterwards through OnCombinationsDestroyed. Bonus use,
		/// mechanics, mixing and a bought clear field all re-enter here.
		/// </summary>
		public void FindCombinationsOrMoveItems()
		{
			var matches = _matchesFinder.FindMatches();

			if (matches.IsEmpty())
			{
				MoveItems(OnMoveFinished);

				return;
			}

			_view.StartCoroutine(_damageDealer.CoDealDamage(matches, OnCombinationsDestroyed));
			IncreaseAndPlayComboSound();
		}

		/// <summary>
		/// Bonus side of input: it acts only while a bonus is selected, the reverse of ItemClick,
		/// and resumes the cascade when the bonus finishes.
		/// </summary>
		private void TargetableItemClick(BaseItem item)
		{
			if (!_inputController.IsControlAvailable)
				return;

			if (!_bonusesManager.IsBonusSelected)
				return;
			
			_bonusesManager.UseBonusOnItem(_field.GetCell(item.Coords), OnBonusUsingFinished, UseBonusCallReason.Default);
		}
		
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
		/// Runs after the swap animation. Without a match the items are animated back and the turn
		/// ends with a hint; with a match the selection is cleared, mechanics are reset and the
		/// match starts the cascade.
		/// </summary>
		private void OnFirstSwapEnded()
		{
			var matches = _matchesFinder.FindMatchesAfterSwap(_firstSelectedItem, _secondSelectedItem);

			if (matches.IsEmpty())
			{
				SoundsPlayer.Play(SoundId.ItemSecondSwap);
				Swap(_secondSelectedItem, _firstSelectedItem, OnSecondSwapEnded);
			}
			else
			{
				ResetSelectedItems();
				_mechanicsController.ResetMechanics();

				IncreaseAndPlayComboSound();
				EventPublisher.Publish(new PlayerMadeCombination());
				_view.StartCoroutine(_damageDealer.CoDealDamage(matches, OnCombinationsDestroyed));
			}
		}

		private void OnCombinationsDestroyed()
		{
			MoveItems(OnMoveFinished);
		}

		/// <summary>
		/// Settles the board in the model before anything is animated: straight falls and refills
		/// repeat until neither changes anything, then one diagonal slide is tried, and a slide
		/// sends the loop back to straight falls. When no slide is left the loop ends and all
		/// queued sequences play in one StartMove.
		/// </summary>
		private void MoveItems(Action<bool> onMoveFinished)
		{
			_itemsGenerator.ResetColumnHeights();

			var wasMovedOrGenerated = false;

			while (true)
			{
				var wasMoved = false;
				var wasGenerated = false;

				wasMoved = MoveDown();
				wasMovedOrGenerated = wasMovedOrGenerated || wasMoved;
				wasGenerated = _itemsGenerator.GenerateItems();
				wasMovedOrGenerated = wasMovedOrGenerated || wasGenerated;

				if(wasMoved || wasGenerated)
					continue;

				wasMoved = MoveDiag();
				wasMovedOrGenerated = wasMoved;

				if (!wasMoved)
					break;
			}

			// The lambda reads wasMovedOrGenerated when the move ends, after the loop has finished
			// writing it.
			_movingController.StartMove(() => onMoveFinished(wasMovedOrGenerated), MovingType.Move);
		}

		/// <summary>
		/// Chooses the next stage once animations stop, in priority order: fall again, destroy new
		/// matches, finish a won level, run pending mechanics, reshuffle or offer a clear field,
		/// and only then hand the turn back to the player.
		/// </summary>
		private void OnMoveFinished(bool wasMoved)
		{
			if (wasMoved)
			{
				SoundsPlayer.Play(SoundId.ItemFall);
				// Another fall round; this chain ends when a MoveItems pass reports no change.
				MoveItems(OnMoveFinished);

				return;
			}
			
			var matches = _matchesFinder.FindMatches();

			if (!matches.IsEmpty())
			{
				IncreaseAndPlayComboSound();
				_view.StartCoroutine(_damageDealer.CoDealDamage(matches, OnCombinationsDestroyed));
				return;
			}

			if (_tasksManager.IsWin)
			{
				// On a win, super items left on the board are set off first, each round coming
				// back here until none remain, and only then does the moves-to-score step run.
				var superMatches = _matchesFinder.FindSuperItems();

				if (!superMatches.IsEmpty())
				{
					_view.StartCoroutine(_damageDealer.CoDealDamage(superMatches, OnCombinationsDestroyed));
					return;
				}

				_movesToScoreConverter.AddPointsForMoves(_tasksManager.WinGame, OnCombinationsDestroyed);

				return;
			}

			if (!_mechanicsController.IsAllMechanicsCompleted())
			{
				_view.StartCoroutine(_mechanicsController.ExecuteMechanics(OnMechanicFinished));

				return;
			}

			var movies = _movesFinder.GetFirstPossibleMove();

			if (movies == null)
			{
				// No move exists: the first five checks in a row reshuffle, with the info window
				// shown only before the first. E.g. counts 1 to 5 mix, and the sixth check, with
				// the count at 5, goes to the clear-field offer, or to a loss by over-shuffling
				// when the field has none of the four blocker kinds.
				if (_mixingCount < 5)
				{
					_mixingCount++;
					if (_mixingCount == 1)
						WindowsManager.OpenWindow(WindowType.Info, new InfoWindowParams(InfoWindowType.Mixer, OnMixingWindowClosed));
					else
						OnMixingWindowClosed();

					return;
				}

				var result = ShowClearFieldWindow();
				if (!result)
					_tasksManager.LoseGame(LevelLoseContext.OverShuffle);
			}
			else
			{
				// A playable board ends the cascade, so both counters start over for the next
				// turn.
				_destroyedCombosCount = 0;
				_mixingCount = 0;

				// With no moves remaining, neither a hint nor a tutorial step is started.
				if (_movesController.RemainingMoves > 0)
				{
					if (_movesController.RemainingMoves == 1)
						EventPublisher.Publish(new OneMoveLeft());

					if (_tutorialsManager.IsTutorial)
						_tutorialsManager.ShowNextStep();
					else
						_hintController.StartHint(movies, 4f);
					
				}
			}
		}

		/// <summary>
		/// Scans the 9 by 9 grid column by column from row 8 upward, so lower items move first and
		/// leave room for those above; returns whether any item got a fall path.
		/// </summary>
		private bool MoveDown()
		{
			var wasMoved = false;

			for (var column = 0; column < 9; column++)
			{
				for (var row = 8; row >= 0; row--)
				{
					MoveDown(column, row, ref wasMoved);
				}
			}

			return wasMoved;
		}

		/// <summary>
		/// Walks down from the item's cell, moving it in the model into each null cell below and
		/// recording one unit per cell. Cells whose item is ItemId.Empty are passed over without
		/// holding the item, and another item stops the walk. A portal on a bottom edge jumps the
		/// walk to its target and marks the next unit PortalIn, while a plain bottom edge ends the
		/// walk.
		/// </summary>
		private void MoveDown(int column, int row, ref bool wasMoved)
		{
			var cell = _field.Cells[column, row];

			if (cell.Item == null || cell.IsUnderBlockers() || !cell.Item.HasProperty(ItemProperty.Movable))
				return;
			
			var path = new MoveSequence(cell.Item);
			var isPortal = false;
			var previousCoords = cell.Coords;

			for (var checkingRow = row; checkingRow < 9; checkingRow++)
			{
				var moveToNextCell = false;
				var moveToNextRow = false;
				var checkingCell = _field.Cells[column, checkingRow];

				if (checkingCell.Item == null)
				{
					var checkingCoords = new Coords(column, checkingRow);

					path.Units.Add(new MoveUnit(checkingCoords, isPortal ? MotionType.PortalIn : MotionType.Default));

					checkingCell.Item = _field.Cells[previousCoords.Column, previousCoords.Row].Item;
					_field.Cells[previousCoords.Column, previousCoords.Row].Item = null;
					previousCoords = checkingCoords;
					isPortal = false;
				}
				else if (checkingCell.Item.ItemId == ItemId.Empty)
				{
					// Passing over an Empty cell still obeys that cell's bottom edge.
					CheckBottomEdge(checkingCell,  ref column, ref checkingRow, ref isPortal, ref moveToNextCell, ref moveToNextRow);

					if (moveToNextCell)
						continue;

					if (moveToNextRow)
						break;

					continue;
				}
				else if (checkingCell.Coords != previousCoords)
				{
					break;
				}

				// Reached for the start cell and for each cell the item has just entered.
				CheckBottomEdge(checkingCell, ref column, ref checkingRow, ref isPortal, ref moveToNextCell, ref moveToNextRow);

				if (moveToNextCell)
					continue;

				if (moveToNextRow)
					break;
			}

			// An item that could not move adds no sequence and leaves wasMoved unchanged.
			if (path.Units.Count == 0)
				return;

			_movingController.AddSequence(path);
			wasMoved = true;
		}

		/// <summary>
		/// Steers the caller's loop through the ref flags: isContinue for a portal on the bottom
		/// edge, isBreak for a bottom edge without a portal, and neither when the cell has no
		/// bottom edge.
		/// </summary>
		private void CheckBottomEdge(Cell checkingCell, ref int column, ref int checkingRow, ref bool isPortal, 
			ref bool isContinue, ref bool isBreak)
		{
			if (checkingCell.ContainsEdge(EdgeType.Bottom))
			{
				var portableEdge = checkingCell.GetPortableEdge(EdgeType.Bottom);

				if (portableEdge != null)
				{
					var targetCoords = portableEdge.TargetCoords;
					column = targetCoords.Column;
					// The row is set one above the target because the caller's for loop increments
					// it before the next check; e.g. a target at row 4 becomes 3, and row 4 is
					// checked next.
					checkingRow = targetCoords.Row - 1;
					isPortal = true;
					isContinue = true;

					return;
				}

				isBreak = true;
			}
		}

		/// <summary>
		/// Finds the first item, scanning from the top row and left to right, that can slide one
		/// row down and one column across, trying right before left. It makes at most one slide per
		/// call, so MoveItems can run straight falls after it.
		/// </summary>
		private bool MoveDiag()
		{
			for (var row = 0; row < 9; row++)
			{
				for (var column = 0; column < 9; column++)
				{
					var cell = _field.Cells[column, row];

					if (cell.Item == null || cell.IsUnderBlockers() || !cell.Item.HasProperty(ItemProperty.Movable))
						continue;
					
					var newRow = row + 1;
					if (!_field.IsCorrectCoord(newRow))
						continue;

					var newColumn = column + 1;

					if (_field.IsCorrectCoord(newColumn))
					{
						if (CheckDiag(column, row, newColumn, newRow, EdgeType.Right))
							return true;
					}

					newColumn = column - 1;

					if (_field.IsCorrectCoord(newColumn))
					{
						if (CheckDiag(column, row, newColumn, newRow, EdgeType.Left))
							return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// i and j are the source column and row, newI and newJ the target. The target must hold no
		/// item, and the slide is refused only when both cells at the corner block it: the cell
		/// above the target and the cell below the source. A cell blocks when under blockers,
		/// holding an immovable non-hole item, or carrying an edge on the path. E.g. sliding from
		/// (3,2) to (4,3) checks (4,2) and (3,3).
		/// </summary>
		private bool CheckDiag(int i, int j, int newI, int newJ, EdgeType edgeToCheck)
		{
			var diagCell = _field.Cells[newI, newJ];

			if (diagCell.Item != null)
				return false;

			var isStop = true;
			var replacingCellTop = _field.Cells[newI, j];

			var cond = replacingCellTop.IsUnderBlockers();
			if (!cond)
				cond = replacingCellTop.Item != null && !replacingCellTop.IsAnyHole() && !replacingCellTop.Item.HasProperty(ItemProperty.Movable);
			if (!cond)
				cond = replacingCellTop.ContainsEdge(edgeToCheck.GetOppositeEdge()) || replacingCellTop.ContainsEdge(EdgeType.Bottom);

			if (cond)
			{
				var replacingCellSide = _field.Cells[i, newJ];

				cond = replacingCellSide.IsUnderBlockers();
				if (!cond)
					cond = replacingCellSide.Item != null && !replacingCellSide.IsAnyHole() && !replacingCellSide.Item.HasProperty(ItemProperty.Movable);
				if (!cond)
					cond = replacingCellSide.ContainsEdge(edgeToCheck) || replacingCellSide.ContainsEdge(EdgeType.Top);

				isStop = !cond;
			}

			if (isStop)
			{
				// The slide is written to the model at once, so later checks in the same MoveItems
				// pass see the moved item.
				_field.Cells[newI, newJ].Item = _field.Cells[i, j].Item;
				_field.Cells[i, j].Item = null;

				var path = new MoveSequence(_field.Cells[newI, newJ].Item, new MoveUnit(new Coords(newI, newJ), MotionType.Default));

				_movingController.AddSequence(path);

				return true;
			}

			return false;
		}

		private void ResetSelectedItems()
		{
			_firstSelectedItem = null;
			_secondSelectedItem = null;
		}

		private void OnSecondSwapEnded()
		{
			ResetSelectedItems();
			_hintController.StartHint(4f);
		}

		/// <summary>
		/// Adjacency alone decides whether two items may swap; matches are checked after the swap
		/// animation.
		/// </summary>
		private bool IsSwapableItems(BaseItem firstItem, BaseItem secondItem)
		{
			var areNearby = firstItem.Coords.IsNearby(secondItem.Coords);

			return areNearby;
		}

		/// <summary>
		/// Publishes ItemsSwapped, swaps the two items in the model and queues both moves before
		/// starting them, then records the pair as first and second selection for the callback.
		/// </summary>
		private void Swap(BaseItem firstItem, BaseItem secondItem, Action callback)
		{
			EventPublisher.Publish(new ItemsSwapped(firstItem, secondItem));
			SoundsPlayer.Play(SoundId.ItemSwap);

			_movingController.AddSequence(new MoveSequence(firstItem, new MoveUnit(secondItem.Coords, MotionType.Default)));
			_movingController.AddSequence(new MoveSequence(secondItem, new MoveUnit(firstItem.Coords, MotionType.Default)));

			_field.GetCell(firstItem.Coords).Item = secondItem;
			_field.GetCell(secondItem.Coords).Item = firstItem;

			_firstSelectedItem = firstItem;
			_secondSelectedItem = secondItem;

			_movingController.StartMove(callback, MovingType.Move);
		}

		/// <summary>
		/// Picks the sound from the running combo count: rounds 1 to 5 each have their own sound,
		/// and round 6 or later, e.g. the seventh, plays Combo6.
		/// </summary>
		private void IncreaseAndPlayComboSound()
		{
			_destroyedCombosCount++;

			switch (_destroyedCombosCount)
			{
				case 1:
					SoundsPlayer.Play(SoundId.Combo1);
					break;
				case 2:
					SoundsPlayer.Play(SoundId.Combo2);
					break;
				case 3:
					SoundsPlayer.Play(SoundId.Combo3);
					break;
				case 4:
					SoundsPlayer.Play(SoundId.Combo4);
					break;
				case 5:
					SoundsPlayer.Play(SoundId.Combo5);
					break;
				default:
					SoundsPlayer.Play(SoundId.Combo6);
					break;
			}
		}

		/// <summary>
		/// Counts four blocker kinds on the field; with none at all it returns false so the caller
		/// ends the level. Otherwise it offers to clear the kind with the most items, taking the
		/// first entry found on a tie; e.g. 2 cats and 5 sands offers sands.
		/// </summary>
		private bool ShowClearFieldWindow()
		{
			var blockers = new Dictionary<ClearFieldType, int>
			{
				{ClearFieldType.Cats, _field.GetAllBlockers<Cat>(ItemId.Cat).Count},
				{ClearFieldType.Sands, _field.GetAllBlockers<Sand>(ItemId.Sand).Count},
				{ClearFieldType.Dragon, _field.GetAllBlockers<Dragon>(ItemId.Dragon).Count},
				{ClearFieldType.Liana, _field.GetAllBlockers<Liana>(ItemId.Liana).Count}
			};

			if (!blockers.Any(b => b.Value > 0))
				return false;

			var clearFieldType = blockers.FirstOrDefault(b => b.Value == blockers.Values.Max()).Key;
			WindowsManager.OpenWindow(WindowType.ClearField, new ClearFieldWindowParams(clearFieldType, OnClearFieldWindowClosed));

			return true;
		}

		/// <summary>
		/// Ok buys the clear and restarts the cascade with the reshuffle count reset; any other
		/// result loses with the context of the offered kind, or EndMoves if the kind is none of
		/// the four.
		/// </summary>
		private void OnClearFieldWindowClosed(ClearFieldType clearFieldType, ClearFieldResult result)
		{
			if (result == ClearFieldResult.Ok)
			{
				EventPublisher.Publish(new UserBoughtClearField(clearFieldType));
				_mixingCount = 0;
				FindCombinationsOrMoveItems();
			}
			else
			{
				var context = LevelLoseContext.EndMoves;

				switch (clearFieldType)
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
					case ClearFieldType.Liana:
						context = LevelLoseContext.Liana;

						break;
				}

				_tasksManager.LoseGame(context);
			}
		}

		/// <summary>
		/// The mix ends in OnMixingFinished, which restarts the cascade so the reshuffled board is
		/// checked again.
		/// </summary>
		private void OnMixingWindowClosed()
		{
			_mixFieldController.MixField(OnMixingFinished, true);
		}
	}
}
