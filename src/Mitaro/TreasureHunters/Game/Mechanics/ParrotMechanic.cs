/*
 * Moves damaged parrots toward the top of the field, one step per damage point, and collects the
 * parrots that have reached it. GetTargetCoords decides each parrot's step, swaps it with the item
 * in the field model at once, and queues the displaced item's move. Execute then starts the jumps,
 * waits on a counter that the jump callback lowers, and collects every parrot flagged collectable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Mitaro.TreasureHunters.Game.Moving;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Game.Mechanics
{
	public class ParrotMechanic : BaseMechanic
	{
		private readonly Field.IFieldModel              _fieldModel;
		private readonly Moving.IMovingController       _movingController;
		private readonly Combinations.ICombinationsController _combinationsController;

		private int _jumpingParrotsCount;

		/// <summary>
		/// Only Spheres are jumped over; holes are skipped as well.
		/// </summary>
		private List<ItemType> _throughItems = new List<ItemType>()
		                               {
			                               ItemType.Sphere,
		                               };

		public ParrotMechanic(Field.IFieldModel fieldModel, Moving.IMovingController movingController, Combinations.ICombinationsController combinationsController)
		{
			_fieldModel = fieldModel;
			_movingController = movingController;
			_combinationsController = combinationsController;
		}

		public override MechanicType MechanicType => MechanicType.Parrot;
		public override IEnumerator Execute()
		{
			// Completion is flagged before any work, so IsCompleted already reads true while the
			// jumps and collection below still run.
			IsCompleted = true;
			
			_jumpingParrotsCount = 0;

			bool isMechanicPerforming = false;
			
			List<Parrot> parrots = GetParrots();
			foreach (Parrot parrot in parrots)
			{
				if (parrot.ReceivedDamageCount == 0)
				{
					continue;
				}

				ItemCoords parrotCoords = parrot.Coords;
				ItemCoords targetCoords = GetTargetCoords(parrot);

				// An unchanged J means no step was possible or the parrot is on top, so any
				// leftover damage is cleared rather than carried over. An on-top parrot lands here
				// but stays flagged collectable and is collected below.
				if (targetCoords.J == parrotCoords.J)
				{
					parrot.ReceivedDamageCount = 0;
					
					continue;
				}

				isMechanicPerforming = true;
				
				_jumpingParrotsCount++;
				// One damage point is spent per step. Example: a parrot at (1,4) with a count of 2
				// and a movable tile at (1,3) swaps to (1,3), the tile is queued to (1,4), and the
				// count drops to 1 for the next turn.
				parrot.ReceivedDamageCount--;
				parrot.Jump(targetCoords, OnParrotJumped);
			}

			_movingController.StartMove(null, MovingType.Move);
			while (_jumpingParrotsCount > 0)
			{
				yield return new WaitForEndOfFrame();
			}


			foreach (Parrot parrot in parrots)
			{
				if (parrot.IsCollectable)
				{
					isMechanicPerforming = true;
					parrot.Collect();
				}
			}

			if (isMechanicPerforming)
			{
				_combinationsController.ClearIgnoredItems();
					
				yield return new WaitForSeconds(0.3f);
			}
		}

		private List<Parrot> GetParrots()
		{
			List<Parrot> parrots = new List<Parrot>();
			
			Field.Cell cell;

			Field.Cell[,] cells = _fieldModel.Cells;

			int row = cells.GetLength(0);
			int column = cells.GetLength(1);

			for (int i = 0; i < row; i++)
			{
				for (int j = 0; j < column; j++)
				{
					cell = cells[i, j];

					if (cell.Item == null || cell.Item.ItemType != ItemType.Parrot || cell.IsUnderBlockers())
					{
						continue;
					}

					parrots.Add(cell.Item as Parrot);
				}
			}

			return parrots;
		}
		
		private void OnParrotJumped()
		{
			_jumpingParrotsCount--;
		}

		/// <summary>
		/// Returns the parrot's own coordinates when it cannot move, and otherwise the coordinates
		/// of the item it swapped with. The swap in the model and the displaced item's queued move
		/// happen here as side effects.
		/// </summary>
		private ItemCoords GetTargetCoords(Parrot parrot)
		{
			ItemCoords targetCoords = parrot.Coords;
			
			if (_fieldModel.IsOnTop(parrot))
			{
				parrot.IsCollectable = true;

				return parrot.Coords;
			}
			
			for (int i = parrot.Coords.J - 1; i >= 0; i--)
			{
				Field.Cell cell = _fieldModel.GetCell(parrot.Coords.I, i);

				if (cell.IsAnyHole() || (cell.Item != null && _throughItems.Contains(cell.Item.ItemType)))
				{
					continue;
				}

				if (cell.Item == null || cell.IsUnderBlockers() || !cell.Item.HasProperty(ItemProperty.Movable))
				{
					break;
				}
				
				if (_fieldModel.IsOnTop(parrot))
				{
					parrot.IsCollectable = true;
				}
				else
				{
					BaseItem item = cell.Item;
					ItemCoords swapCoords = item.Coords;

					_fieldModel.GetCell(item.Coords).Item = parrot;
					_fieldModel.GetCell(parrot.Coords).Item = item;

					item.Coords = parrot.Coords;
					parrot.Coords = swapCoords;
					
					// targetCoords still holds the parrot's original coordinates here, so the
					// displaced item is sent there.
					Moving.MoveInfo moveInfo = new Moving.MoveInfo(item, targetCoords);
					
					_movingController.AddItemToQueue(moveInfo);
					targetCoords = swapCoords;
				}

				break;
			}

			return targetCoords;
		}
	}
}
