/*
 * Runs the owl turn on the game field. It collects the plain owls that are not under blockers. If
 * any owl has reached the top, it opens the clear-field window and waits for the player's choice,
 * which either destroys the escaped owls through the damage controller or loses the game.
 * Otherwise each owl swaps places with the nearest movable item at a lower J in its column.
 * Coroutines run on the injected view, and the per-run counters and flags are changed by callbacks
 * and polled each frame until the window or the animations finish.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Game.Mechanics
{
	public class OwlMechanic : BaseMechanic
	{
		private readonly Field.IFieldModel        _fieldModel;
		private readonly ItemsPriority            _itemsPriority;
		private readonly Moving.IMovingController _movingController;
		private readonly Windows.IWindowsController _windowsController;
		private readonly CrossPromo.CrossPromoController _crossPromoController;
		private readonly Damage.IDamageController _damageController;
		private readonly OwlMechanicView          _view;
		private readonly Task.ITaskController     _taskController;

		/// <summary>
		/// Counts owl jumps that have started but not finished. It is raised before each Jump and
		/// lowered in OnOwlJumpFinished.
		/// </summary>
		private int  _jumpingOwlsCount;
		/// <summary>
		/// Set by the damage controller's completion callback once the escaped owls are destroyed;
		/// BuyEscapedOwlsCoroutine polls it.
		/// </summary>
		private bool _owlsDestroyed;

		/// <summary>
		/// Holds the choice reported by the clear-field window; None means the window has not
		/// answered yet.
		/// </summary>
		private Windows.ClearField.ClearFieldResult _clearFieldWindowResult = Windows.ClearField.ClearFieldResult.None;

		public OwlMechanic(
			Field.IFieldModel fieldModel,
			ItemsPriority itemsPriority,
			Moving.IMovingController movingController,
			Windows.IWindowsController windowsController,
			CrossPromo.CrossPromoController crossPromoController,
			Damage.IDamageController damageController,
			OwlMechanicView view,
			Task.ITaskController taskController)
		{
			_fieldModel = fieldModel;
			_itemsPriority = itemsPriority;
			_movingController = movingController;
			_windowsController = windowsController;
			_crossPromoController = crossPromoController;
			_damageController = damageController;
			_view = view;
			_taskController = taskController;
		}

		public override MechanicType MechanicType => MechanicType.Owl;
		public override IEnumerator Execute()
		{
			// Per-run state is cleared here because the same instance runs Execute every turn, and
			// the polling loops would otherwise see the previous turn's values.
			_clearFieldWindowResult = Windows.ClearField.ClearFieldResult.None;
			_jumpingOwlsCount = 0;
			_owlsDestroyed = false;

			List<Owl> owls = GetOwls();
			List<Owl> escapedOwls = GetEscapedOwls(owls);
			// An owl at the top takes precedence, so no owl moves on a turn when the window opens.
			if (escapedOwls.Count > 0)
			{
				yield return _view.StartCoroutine(BuyEscapedOwlsCoroutine(owls, escapedOwls));
			}
			else
			{
				yield return _view.StartCoroutine(MoveOwlsCoroutine(owls));
				IsCompleted = true;
			}
		}
		
		private void OnEscapedOwlsDestroyed()
		{
			_owlsDestroyed = true;
		}

		private IEnumerator BuyEscapedOwlsCoroutine(List<Owl> owls, List<Owl> escapedOwls)
		{
			// The window reports back through OnClearFieldWindowClosed, which is the only writer
			// of the result polled below.
			_windowsController.OpenWindow(Windows.WindowType.ClearField, new Windows.ClearField.ClearFieldWindowParams(Windows.ClearField.ClearFieldType.Owls, OnClearFieldWindowClosed));

			while (_clearFieldWindowResult == Windows.ClearField.ClearFieldResult.None)
			{
				yield return new WaitForEndOfFrame();
			}

			switch (_clearFieldWindowResult)
			{
				case Windows.ClearField.ClearFieldResult.Clear:
					yield return new WaitForSeconds(0.5f);
					Combinations.CombinationsContainer container = new Combinations.CombinationsContainer();
					Combinations.CombinationInfo combinationInfo = new Combinations.CombinationInfo();

					// The escaped owls are destroyed together as a single Other combination and
					// are removed from the owl list.
					foreach (Owl owl in escapedOwls)
					{
						combinationInfo.Items.Add(owl);
						owls.Remove(owl);
					}

					container.AddCombinationInfo(Combinations.CombinationType.Other, combinationInfo);
					_damageController.Destroy(container, OnEscapedOwlsDestroyed).Execute();

					while (!_owlsDestroyed)
					{
						yield return new WaitForEndOfFrame();
					}
					break;
				// Refusing to clear ends the level with the Bird lose context. The loop then
				// yields every frame with no exit, so this coroutine does not return.
				case Windows.ClearField.ClearFieldResult.UserCancelledPurchase:
					_taskController.LoseGame(Windows.LevelDefeat.LevelLoseContext.Bird);
					while (true)
					{
						yield return new WaitForEndOfFrame();
					}
			}
		}

		private IEnumerator MoveOwlsCoroutine(List<Owl> owls)
		{
			owls.Reverse();
			foreach (Owl owl in owls)
			{
				BaseItem item = GetItemForSwap(owl);
				if (item == null)
				{
					continue;
				}
				
				// Despite its name, owlCoords holds the swap item's coordinates, which become the
				// owl's destination.
				ItemCoords owlCoords = item.Coords;
					
				// The model cells and both items' Coords are swapped here, before the item's move
				// is queued and the owl's jump starts.
				_fieldModel.GetCell(item.Coords).Item = owl;
				_fieldModel.GetCell(owl.Coords).Item = item;

				item.Coords = owl.Coords;
				owl.Coords = owlCoords;
					
				Moving.MoveInfo moveInfo = new Moving.MoveInfo(item, item.Coords);
				_movingController.AddItemToQueue(moveInfo);

				_jumpingOwlsCount++;
				owl.Jump(owlCoords, OnOwlJumpFinished);
			}

			// All queued item moves start together once every owl has been processed.
			_movingController.StartMove(null, Moving.MovingType.Move);
			while (_jumpingOwlsCount > 0)
			{
				yield return new WaitForEndOfFrame();
			}
		}
		
		private void OnClearFieldWindowClosed(Windows.ClearField.ClearFieldType type, Windows.ClearField.ClearFieldResult result)
		{
			_clearFieldWindowResult = result;
		}

		/// <summary>
		/// Item types that the owl's search passes over, treated like holes when looking for a swap
		/// partner.
		/// </summary>
		private static List<ItemType> _throughItems = new List<ItemType>()
		                                       {
			                                       ItemType.Bug,
			                                       ItemType.Parrot,
			                                       ItemType.Sphere,
			                                       ItemType.StoneEater,
		                                       };

		/// <summary>
		/// Blocker types that also let the search continue; a cell is passed only when every
		/// blocker on it is in this list.
		/// </summary>
		private static List<ItemType> _throughBlockers = new List<ItemType>()
		                                       {
			                                       ItemType.StoneEater
		                                       };

		private List<Owl> GetEscapedOwls(List<Owl> owls)
		{
			List<Owl> owlsForEscape = new List<Owl>();

			foreach (Owl owl in owls)
			{
				if (_fieldModel.GetCell(owl.Coords).IsUnderBlockers())
				{
					continue;
				}

				if (_fieldModel.IsOnTop(owl))
				{
					owlsForEscape.Add(owl);
				}
			}

			return owlsForEscape;
		}
		
		private void OnOwlJumpFinished()
		{
			_jumpingOwlsCount--;
		}

		/// <summary>
		/// Walks the owl's column from J-1 down to 0, skipping holes, _throughItems and cells
		/// covered only by _throughBlockers; the first other cell decides. Example: with the owl at
		/// (2,5), a Sphere at (2,4) and a movable tile at (2,3), the Sphere is skipped and the tile
		/// is returned. If (2,3) were empty, under other blockers, immovable or another owl, the
		/// result would be null.
		/// </summary>
		private BaseItem GetItemForSwap(Owl owl)
		{
			for (int i = owl.Coords.J - 1; i >= 0; i--)
			{
				Field.Cell cell = _fieldModel.GetCell(owl.Coords.I, i);

				// The pass-through test runs first, so an empty hole is skipped while an empty
				// non-hole cell ends the search.
				if (cell.IsAnyHole() || (cell.Item != null && _throughItems.Contains(cell.Item.ItemType)) || (cell.Blockers.Count > 0 && IsThroughBlockers(cell)))
				{
					continue;
				}
				
				if (cell.Item == null || cell.IsUnderBlockers() || !cell.Item.HasProperty(ItemProperty.Movable) || cell.Item.ItemType == ItemType.Owl)
				{
					return null;
				}
				
				return cell.Item;
			}

			return null;
		}

		/// <summary>
		/// Returns true only if every blocker key is in _throughBlockers; it is called only when
		/// the cell has at least one blocker.
		/// </summary>
		private bool IsThroughBlockers(Field.Cell cell)
		{
			foreach (KeyValuePair<ItemType,BaseItem> pair in cell.Blockers)
			{
				if (!_throughBlockers.Contains(pair.Key))
				{
					return false;
				}
			}

			return true;
		}
		
		/// <summary>
		/// Collects owls whose cell has no covering blockers and whose super type is None.
		/// </summary>
		private List<Owl> GetOwls()
		{
			List<Owl> owls = new List<Owl>();
			
			Field.Cell cell;

			Field.Cell[,] cells = _fieldModel.Cells;

			int row = cells.GetLength(0);
			int column = cells.GetLength(1);

			for (int i = 0; i < row; i++)
			{
				for (int j = 0; j < column; j++)
				{
					cell = cells[i, j];

					if (cell.Item == null || cell.IsUnderBlockers() || cell.Item.ItemType != ItemType.Owl || cell.Item.GetSuperableProperty().SuperType != SuperType.None)
					{
						continue;
					}

					Owl owl = cell.Item as Owl;
					owls.Add(owl);
				}
			}

			return owls;
		}
	}
}
