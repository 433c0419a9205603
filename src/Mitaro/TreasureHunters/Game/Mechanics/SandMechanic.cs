/*
 * Spreads sand as a blocker: each turn at most one sand blocker copies itself onto a neighbouring
 * cell. If any sand was destroyed since the previous turn, that turn's spread is skipped. The skip
 * comes from the damage controller's OnItemDestroyed event, subscribed in Initialize and removed
 * in Dispose, which sets a flag that Execute consumes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Mitaro.TreasureHunters.Game.Mechanics.Events.Sand;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game.Mechanics
{
	public class SandMechanic : BaseMechanic
	{
		private readonly Field.IFieldModel _fieldModel;
		private readonly IItemsPool _itemsPool;
		private readonly Damage.IDamageController _damageController;
		
		private readonly SandMechanicView _view;

		/// <summary>
		/// Stays set across turns until the next Execute consumes it, so several sand destructions
		/// still skip only one spread.
		/// </summary>
		private bool _wasDestroyed;

		public SandMechanic(Field.IFieldModel fieldModel, IItemsPool itemsPool,  Damage.IDamageController damageController, SandMechanicView view)
		{
			_fieldModel = fieldModel;
			_itemsPool = itemsPool;
			_damageController = damageController;
			_view = view;
		}

		public override MechanicType MechanicType => MechanicType.Sand;
		
		public override IEnumerator Execute()
		{
			if (_wasDestroyed)
			{
				_wasDestroyed = false;
				
				IsCompleted = true;
				
				yield break;
			}
			
			List<Sand> sands = GetSands();
			// The shuffle decides which sand spreads; the loop stops after the first sand that has
			// a target.
			sands.ShuffleViaGameRandom();

			foreach (Sand sand in sands)
			{
				List<ItemCoords> targets = GetAvailableTargets(sand);

				if (targets.Count == 0)
				{
					continue;
				}

				ItemCoords target = targets[GameRandom.Range(0, targets.Count)];

				SandData sandData = new SandData();
				// The new sand comes from the item pool and is added as a blocker on the chosen
				// cell.
				Sand newSand = _itemsPool.GetItem(ItemType.Sand, sandData, target, ItemInitializationType.AtRuntime) as Sand;

				_fieldModel.AddAsBlocker(newSand, target);
				EventPublisher.Publish(new SandGeneratedEvent());

				yield return new WaitForSeconds(0.2f);
				
				break;
			}
			
			IsCompleted = true;
		}
		
		public override void Initialize()
		{
			base.Initialize();

			_damageController.OnItemDestroyed += OnItemDestroyed;
			EventSubscriptions.Add<Task.EventHandlers.SandGeneratedEventHandler>();
		}

		public override void Dispose()
		{
			base.Dispose();
			
			_damageController.OnItemDestroyed -= OnItemDestroyed;
			EventSubscriptions.Remove<Task.EventHandlers.SandGeneratedEventHandler>();
		}

		private void OnItemDestroyed(BaseItem item)
		{
			if (item.ItemType != ItemType.Sand)
			{
				return;
			}

			_wasDestroyed = true;
		}

		private List<Sand> GetSands()
		{
			List<Sand> sands = new List<Sand>();
			
			Field.Cell cell;

			Field.Cell[,] cells = _fieldModel.Cells;

			int row = cells.GetLength(0);
			int column = cells.GetLength(1);

			for (int i = 0; i < row; i++)
			{
				for (int j = 0; j < column; j++)
				{
					cell = cells[i, j];

					if (!cell.Blockers.ContainsKey(ItemType.Sand))
					{
						continue;
					}
					
					sands.Add(cell.Blockers[ItemType.Sand] as Sand);
				}
			}

			return sands;
		}

		/// <summary>
		/// Returns the orthogonal neighbours whose item is in the view's AvailableMainItems and
		/// whose blockers are all in AvailableLockItems. The sand's own cell passes the diagonal
		/// test but fails the blocker test, because its Sand blocker is not in that list.
		/// </summary>
		private List<ItemCoords> GetAvailableTargets(Sand sand)
		{
			List<ItemCoords> targets = new List<ItemCoords>();

			ItemCoords sandCoords = sand.Coords;

			for (int i = sandCoords.I - 1; i <= sandCoords.I + 1; i++)
			{
				if (!_fieldModel.IsCorrectCoord(i))
				{
					continue;
				}
				
				for (int j = sandCoords.J - 1; j <= sandCoords.J + 1; j++)
				{
					if (!_fieldModel.IsCorrectCoord(j))
					{
						continue;
					}
					
					// Skips the four diagonal cells, where both coordinates differ.
					if (i != sandCoords.I && j != sandCoords.J)
					{
						continue;
					}
					
					Field.Cell cell = _fieldModel.Cells[i, j];

					if (cell.Item == null || !_view.AvailableMainItems.Contains(cell.Item.ItemType))
					{
						continue;
					}

					if (cell.Blockers.Values.ToList().FirstOrDefault(c => !_view.AvailableLockItems.Contains(c.ItemType)) != null)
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
