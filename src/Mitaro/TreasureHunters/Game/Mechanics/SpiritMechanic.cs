/*
 * Moves spirits across the field in rounds. In each round every spirit with moves left jumps to a
 * random neighbouring Bomb, Owl or Tile of its own colour and consumes that item. The move
 * callback updates the field model, publishes a task check, returns the eaten item to the pool and
 * fires SpiritCollectedTileSignal. Spirits whose CurrentMoves reach zero are collected between
 * rounds, and rounds repeat until none moves, with the callback-driven counters polled every
 * frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Mitaro.TreasureHunters.Game.Field.Events;
using Mitaro.TreasureHunters.Game.Mechanics.Signals;
using Mitaro.TreasureHunters.Sound;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game.Mechanics
{
	public class SpiritMechanic : BaseMechanic
	{
		private readonly Field.IFieldModel              _fieldModel;
		private readonly IItemsPool                     _itemsPool;
		private readonly Signals.SpiritCollectedTileSignal.Trigger _spiritCollectedTileSignal;
		
		/// <summary>
		/// Counts spirit moves started and not yet finished this round; OnSpiritMoveFinished lowers
		/// it.
		/// </summary>
		private int _movingSpirits;
		/// <summary>
		/// Counts collect animations still running; OnSpiritCollectFinished lowers it.
		/// </summary>
		private int _collectingSpirits;

		/// <summary>
		/// Item types a spirit may move onto and consume; colour and super type are checked
		/// separately.
		/// </summary>
		private static List<ItemType> _availableMainItemsForMove = new List<ItemType>()
		                                                           {
			                                                           ItemType.Bomb,
			                                                           ItemType.Owl,
			                                                           ItemType.Tile,
		                                                           };
		
		public SpiritMechanic(Field.IFieldModel fieldModel,
		                      IItemsPool itemsPool,
		                      Signals.SpiritCollectedTileSignal.Trigger spiritCollectedTileSignal)
		{
			_fieldModel = fieldModel;
			_itemsPool = itemsPool;
			_spiritCollectedTileSignal = spiritCollectedTileSignal;
		}

		public override MechanicType MechanicType => MechanicType.Spirit;
		public override IEnumerator Execute()
		{
			List<Spirit> spirits = GetMovableSpirits();

			if (spirits.Count == 0)
			{
				IsCompleted = true;
				yield break;
			}
			
			_movingSpirits = 0;
			_collectingSpirits = 0;

			while (true)
			{
				// Targets are reserved only for the current round, so spirits never share a
				// destination within one round.
				List<ItemCoords> alreadyUsedTargets = new List<ItemCoords>();
				bool isSpiritMoved = false;
				
				foreach (Spirit spirit in spirits)
				{
					if (spirit.CurrentMoves == 0)
					{
						continue;
					}
				
					List<ItemCoords> targets = GetAvailableMoves(spirit);
					
					targets.RemoveAll(c => alreadyUsedTargets.Contains(c));

					if (targets.Count == 0)
					{
						continue;
					}

					// All of this spirit's candidates are reserved, not only the chosen one.
					// Example: if spirit A can reach (1,1) and (1,2), both are reserved, and a
					// spirit B whose only option is (1,2) skips this round.
					alreadyUsedTargets.AddRange(targets);
					
					isSpiritMoved = true;
					
					_movingSpirits++;
					
					ItemCoords targetCoords = targets[GameRandom.Range(0, targets.Count)];
					spirit.Move(targetCoords, OnSpiritMoveFinished);
				}

				if (_movingSpirits > 0)
				{
					SoundController.Play(SoundType.GhostMove);	
				}
				
				while (_movingSpirits > 0)
				{
					yield return new WaitForEndOfFrame();
				}
				
				// Spirits that already had zero moves before the first round are also collected
				// here after that round.
				List<Spirit> collectableSpirits = spirits.FindAll(c => c.CurrentMoves == 0);

				if (collectableSpirits.Count > 0)
				{
					// Collected spirits leave the list, so later rounds ignore them.
					spirits.RemoveAll(c => collectableSpirits.Contains(c));
					
					foreach (Spirit collectableSpirit in collectableSpirits)
					{
						_collectingSpirits++;
						collectableSpirit.Collect(OnSpiritCollectFinished);
					}
					
					while (_collectingSpirits > 0)
					{
						yield return new WaitForEndOfFrame();
					}
				}
				
				// The loop ends only after a round in which no spirit moved, once that round's
				// collection is done.
				if (!isSpiritMoved)
				{
					break;
				}
			}
			
			IsCompleted = true;
		}
		
		private void OnSpiritCollectFinished()
		{
			_collectingSpirits--;
		}

		private void OnSpiritMoveFinished(Spirit spirit, ItemCoords targetCoords)
		{
			// The old cell is emptied before the spirit's Coords change. The consumed item is then
			// checked against tasks and released before the spirit takes its cell.
			_fieldModel.GetCell(spirit.Coords).Item = null;
			spirit.Coords = targetCoords;

			Field.Cell cell = _fieldModel.GetCell(targetCoords);
			BaseItem item = cell.Item;

			EventPublisher.Publish(new CheckTaskEvent(item, true));
			_itemsPool.ReleaseItem(item);
			
			cell.Item = spirit;
			
			_spiritCollectedTileSignal.Fire(spirit.Color);
			
			_movingSpirits--;
		}

		private List<Spirit> GetMovableSpirits()
		{
			List<Spirit> spirits = new List<Spirit>();
			
			Field.Cell cell;

			Field.Cell[,] cells = _fieldModel.Cells;

			int row = cells.GetLength(0);
			int column = cells.GetLength(1);

			for (int i = 0; i < row; i++)
			{
				for (int j = 0; j < column; j++)
				{
					cell = cells[i, j];

					if (cell.Item == null || cell.Item.ItemType != ItemType.Spirit || cell.IsUnderBlockers())
					{
						continue;
					}

					spirits.Add(cell.Item as Spirit);
				}
			}

			return spirits;
		}

		/// <summary>
		/// Checks all eight neighbours. A target needs an allowed item type, no covering blockers,
		/// a super type other than SuperLong, and the same colour as the spirit.
		/// </summary>
		private List<ItemCoords> GetAvailableMoves(Spirit spirit)
		{
			List<ItemCoords> targets = new List<ItemCoords>();

			ItemCoords spiritCoords = spirit.Coords;
			ItemColor color = spirit.GetColorableProperty().Color;

			for (int i = spiritCoords.I - 1; i <= spiritCoords.I + 1; i++)
			{
				if (!_fieldModel.IsCorrectCoord(i))
				{
					continue;
				}
			
				for (int j = spiritCoords.J - 1; j <= spiritCoords.J + 1; j++)
				{
					if (!_fieldModel.IsCorrectCoord(j))
					{
						continue;
					}
					
					if (i == spiritCoords.I && j == spiritCoords.J)
					{
						continue;
					}
					
					Field.Cell cell = _fieldModel.Cells[i, j];

					if (cell.Item == null || cell.IsUnderBlockers() || !_availableMainItemsForMove.Contains(cell.Item.ItemType))
					{
						continue;
					}

					ISuperable superableProperty = cell.Item.GetSuperableProperty();
					
					if (superableProperty != null && superableProperty.SuperType == SuperType.SuperLong)
					{
						continue;
					}
					
					IColorable colorableProperty = cell.Item.GetColorableProperty();

					if (colorableProperty == null || colorableProperty.Color != color)
					{
						continue;
					}
					
					targets.Add(cell.Item.Coords);
				}
			}
			
			return targets;
		}
	}
}
