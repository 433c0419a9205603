/*
 * Adds at most one liana to the match-3 field per Execute call. Execute gathers every liana,
 * shuffles them and runs three searches over each liana's four orthogonal neighbours: first cells
 * holding a line or cross super, then cells that count toward a current task or score highest,
 * then any acceptable cell. The chosen cell gets a new liana blocker, and the Liana task counter
 * and its panel icon are raised. The destroyed-item signal sets a flag that makes the next Execute
 * skip growth and clear the flag.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Match3.Damage.Signals;
using Match3.Fields;
using Match3.Fields.Cells;
using Match3.Items;
using Match3.Items.Components.Containers;
using Match3.Items.Components.Supers;
using Match3.Items.Main.Lianas;
using Match3.Items.Properties;
using Match3.Mechanics.Lianas.Apple;
using Match3.Mechanics.Lianas.Legends;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using Match3.Random;
using Match3.Scores;
using Match3.Tasks.Panel;
using Models.Roots.Players.Scenes.Match3;
using Newtonsoft.Json;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using Scenes.Match3.Items.Components.Supers;
using Scenes.Match3.Scores;
using Scenes.Match3.Tasks;
using Scenes.Modules.TasksPanels;
using UiController;
using UnityEngine;
using Utils.Extensions;
using Utils.Extensions.Lists;
using Random = System.Random;

namespace Match3.Mechanics.Lianas {
    using ISuperable = global::Match3.Items.Properties.ISuperable;

	/// <summary>
	/// Every path through Execute ends with IsCompleted set to true, whether or not a liana was
	/// placed.
	/// </summary>
	public class LianaMechanic : Mechanic {
		private readonly Field _field;
		private readonly TasksModel _tasksModel;
		private readonly TasksPanel _tasksPanel;
		private ItemHasBeenDestroyed _itemHasBeenDestroyed;

		/// <summary>
		/// Static, so every instance shares it; Dispose resets it to zero.
		/// </summary>
		public static int DestroyedLianasCount;

		/// <summary>
		/// Set by OnItemHasBeenDestroyed and cleared by the next Execute, so any number of liana
		/// destructions between two Execute calls cancels exactly one growth.
		/// </summary>
		private bool _wasLianaDestroyed;

		public LianaMechanic(Field field, TasksModel tasksModel, ItemHasBeenDestroyed itemHasBeenDestroyed, TasksPanel tasksPanel) {
			_field = field;
			_tasksModel = tasksModel;
			_itemHasBeenDestroyed = itemHasBeenDestroyed;
			_tasksPanel = tasksPanel;

		}

		public override MechanicId MechanicId {
			get { return MechanicId.Liana; }
		}

		public override IEnumerator Execute(System.Action onFieldChanged) {
			if (_wasLianaDestroyed) {
				_wasLianaDestroyed = false;
				IsCompleted = true;
				yield break;
			}

			List<Liana> items = GetItems();
			// Shuffling sets the order in which neighbour candidates are collected by the searches
			// below.
			items.Match3RandomShuffle();
			// The searches run in priority order, and each later one runs only when the earlier
			// ones found no cell.
			Cell targetCell = FindTargetCoordsBySuperType(items);
			if (targetCell == null) {
				targetCell = FindTargetCoordsByTaskOrScore(items);
			}

			if (targetCell == null) {
				targetCell = FindTargetCoordsByTiles(items);
			}

			if (targetCell != null) {
				ItemModel newItemData = new ItemModel(ItemId.Liana);
				// The liana goes in as a blocker, so the cell keeps its main item, and GetItems
				// finds the liana later through cell.Blockers.
				IItem liana = _field.CreateItem(ItemId.Liana).PutInCellAsBlocker(targetCell.Coords);
				liana.Setup(newItemData, CreatingMoment.Playing, targetCell.Coords);

				// The task count and icon change only when Liana is a current task; the icon may
				// be absent, so it is null-checked.
				if (_tasksModel.IsInCurrentTasks(TaskId.Liana, false)) {
					_tasksModel.AddCurrentTaskCount(TaskId.Liana, 1);
					TaskIcon taskIcon = _tasksPanel.GetTaskIcon(TaskId.Liana, string.Empty);
					if (taskIcon != null) {
						taskIcon.SetCount(_tasksModel.GetCurrentTask(TaskId.Liana).RemainingCount);
					}
				}

				// This short wait runs only when a liana was placed.
				yield return new WaitForSeconds(0.2f);
			}

			IsCompleted = true;
		}

		public override void Initialize() {
			base.Initialize();

			_itemHasBeenDestroyed += OnItemHasBeenDestroyed;
		}

		public override void Dispose() {
			base.Dispose();

			_itemHasBeenDestroyed -= OnItemHasBeenDestroyed;

			DestroyedLianasCount = 0;
		}

		private void OnItemHasBeenDestroyed(IItem item) {
			if (item.ItemId != ItemId.Liana) {
				return;
			}

			_wasLianaDestroyed = true;
		}

		/// <summary>
		/// Scans every cell column by column; each cell yields at most one liana because blockers
		/// are keyed by ItemId.
		/// </summary>
		private List<Liana> GetItems() {
			List<Liana> items = new List<Liana>();

			Cell[,] field = _field.Cells;
			int x = field.GetLength(0);
			int y = field.GetLength(1);

			for (int i = 0; i < x; i++) {
				for (int j = 0; j < y; j++) {
					Cell cell = field[i, j];
					if (cell.Blockers.ContainsKey(ItemId.Liana)) {
						items.Add(cell.Blockers[ItemId.Liana] as Liana);
					}
				}
			}

			return items;
		}

		private Cell FindTargetCoordsBySuperType(IEnumerable<Liana> items) {
			List<IItem> cellList = new List<IItem>();
			foreach (Liana liana in items) {
				Coords coords = liana.Coords;
				// Visits the 3x3 block around the liana. The next checks cut it down to the four
				// orthogonal neighbours plus the liana's own cell, and IsCellAvailableAsTarget
				// rejects that cell because a liana blocker is not in AvailableLockItems.
				for (int col = coords.Column - 1; col <= coords.Column + 1; col++) {
					for (int row = coords.Row - 1; row <= coords.Row + 1; row++) {
						// Row 0 is never a target.
						if (row == 0) {
							continue;
						}

						if (col != coords.Column && row != coords.Row) {
							continue;
						}

						Cell cell = _field.GetCell(col, row);

						if (cell == null) {
							continue;
						}

						// A wall edge between the liana and the neighbour blocks growth in that
						// direction.
						bool isWallBetween = _field.ContainsEdgesBetweenCoords(liana.Coords, cell.Coords);
						if (isWallBetween) {
							continue;
						}

						if (IsCellAvailableAsTarget(cell)) {
							ISuperable superableItem = cell.Item as ISuperable;
							if (superableItem != null && superableItem.SuperId != SuperId.Simple) {
								// A cell next to two lianas is added twice, which doubles its
								// chance in the random pick below.
								cellList.Add(cell.Item);
							}
						}
					}
				}
			}

			// Long horizontal or vertical lines come first, then Cross, then SuperLong; other
			// super types are collected but never chosen. With one LongVertical and two Cross
			// neighbours, only the LongVertical can be picked.
			var cross = cellList.Where(i => ((ISuperable) i).SuperId == SuperId.LongHorizontal || ((ISuperable) i).SuperId == SuperId.LongVertical).ToList();

			if (cross.Count == 0) {
				cross = cellList.Where(i => ((ISuperable) i).SuperId == SuperId.Cross).ToList();
			}

			if (cross.Count == 0) {
				cross = cellList.Where(i => ((ISuperable) i).SuperId == SuperId.SuperLong).ToList();
			}

			Cell cellToReturn = cross.Count > 0
				? _field.GetCell(cross[global::Match3.Random.Match3Random.Range(0, cross.Count)].Coords)
				: null;
			return cellToReturn;
		}

		/// <summary>
		/// The last fallback picks uniformly from all acceptable neighbours, and duplicates weight
		/// cells that touch several lianas.
		/// </summary>
		private Cell FindTargetCoordsByTiles(IEnumerable<Liana> items) {
			List<Coords> cellList = new List<Coords>();
			foreach (Liana liana in items) {
				Coords coords = liana.Coords;
				for (int col = coords.Column - 1; col <= coords.Column + 1; col++) {
					for (int row = coords.Row - 1; row <= coords.Row + 1; row++) {
						if (row == 0) {
							continue;
						}

						if (col != coords.Column && row != coords.Row) {
							continue;
						}

						Cell cell = _field.GetCell(col, row);

						if (cell == null) {
							continue;
						}

						bool isWallBetween = _field.ContainsEdgesBetweenCoords(liana.Coords, cell.Coords);
						if (isWallBetween) {
							continue;
						}

						if (IsCellAvailableAsTarget(cell)) {
							cellList.Add(cell.Coords);
						}
					}
				}
			}

			Cell cellToReturn = cellList.Count > 0
				? _field.GetCell(cellList[global::Match3.Random.Match3Random.Range(0, cellList.Count)])
				: null;
			return cellToReturn;
		}

		/// <summary>
		/// Task cells take priority over score cells. The cell with the highest
		/// GetSumOfScoresForCell wins from whichever list is used.
		/// </summary>
		private Cell FindTargetCoordsByTaskOrScore(IEnumerable<Liana> items) {
			List<Cell> taskList = new List<Cell>();
			List<Cell> scoreList = new List<Cell>();

			foreach (Liana liana in items) {
				Coords coords = liana.Coords;
				for (int col = coords.Column - 1; col <= coords.Column + 1; col++) {
					for (int row = coords.Row - 1; row <= coords.Row + 1; row++) {
						if (row == 0) {
							continue;
						}

						if (col != coords.Column && row != coords.Row) {
							continue;
						}

						Cell cell = _field.GetCell(col, row);

						if (cell == null) {
							continue;
						}

						bool isWallBetween = _field.ContainsEdgesBetweenCoords(liana.Coords, cell.Coords);
						if (isWallBetween) {
							continue;
						}

						if (IsCellAvailableAsTarget(cell)) {
							bool isTaskInCell = IsCellContainsTask(cell);
							if (isTaskInCell) {
								taskList.Add(cell);
							} else {
								// A bare Tile with no substrates, blockers or child is left out of
								// the score list, so only the tile search can reach it.
								if (cell.Item.ItemId != ItemId.Tile || cell.Substrates.Count != 0 || cell.Blockers.Count != 0 || ((IParent) cell.Item).Child != null) {
									scoreList.Add(cell);
								}
							}
						}
					}
				}
			}

			List<Cell> list = taskList.Count > 0
				? taskList
				: scoreList;

			Cell cellToReturn = list.Count > 0
				? list.MaxBy(GetSumOfScoresForCell)
				: null;
			return cellToReturn;
		}

		/// <summary>
		/// Checks the main item, then a Mark child on it, then substrates, then blockers; each
		/// later group is skipped once an earlier one matches a current task.
		/// </summary>
		private bool IsCellContainsTask(Cell cell) {
			bool result = false;
			if (cell.Item != null) {
				result = _tasksModel.IsInCurrentTasks(cell.Item.TaskId, true);

				if (!result) {
					IParent parentItem = cell.Item as IParent;
					if (parentItem != null && parentItem.Child != null && parentItem.Child.ItemId == ItemId.Mark) {
						result = _tasksModel.IsInCurrentTasks(TaskId.Mark, true);
					}
				}
			}

			if (!result) {
				foreach (KeyValuePair<ItemId, IItem> keyValuePair in cell.Substrates) {
					result |= _tasksModel.IsInCurrentTasks(keyValuePair.Value.TaskId, true);
				}
			}

			if (!result) {
				foreach (KeyValuePair<ItemId, IItem> keyValuePair in cell.Blockers) {
					result |= _tasksModel.IsInCurrentTasks(keyValuePair.Value.TaskId, true);
				}
			}

			return result;
		}

		/// <summary>
		/// Sums the scores of the main item, a Mark child, the substrates and the blockers; items
		/// with no entry in ScoreConstants.Scores add nothing.
		/// </summary>
		private int GetSumOfScoresForCell(Cell cell) {
			int sum = 0;
			List<ScoreObject> itemIds = new List<ScoreObject>();
			if (cell.Item != null) {
				itemIds.Add(new ScoreObject(GetScore(cell.Item.ItemId), cell.Item.TaskId));
				IParent parentItem = cell.Item as IParent;
				if (parentItem != null && parentItem.Child != null && parentItem.Child.ItemId == ItemId.Mark) {
					itemIds.Add(new ScoreObject(GetScore(ItemId.Mark), TaskId.Mark));
				}
			}

			foreach (KeyValuePair<ItemId, IItem> keyValuePair in cell.Substrates) {
				itemIds.Add(new ScoreObject(GetScore(keyValuePair.Key), keyValuePair.Value.TaskId));
			}

			foreach (KeyValuePair<ItemId, IItem> keyValuePair in cell.Blockers) {
				itemIds.Add(new ScoreObject(GetScore(keyValuePair.Key), keyValuePair.Value.TaskId));
			}

			itemIds.RemoveAll(s => s == null || s.Score == null);
			foreach (ScoreObject itemId in itemIds) {
				// A PointsIfInTask of -1 always falls back to Points. With Points 10 and
				// PointsIfInTask 40, the item adds 40 while its task is current and 10 otherwise.
				int score = itemId.Score.PointsIfInTask != -1 && _tasksModel.IsInCurrentTasks(itemId.TaskId, true) ? itemId.Score.PointsIfInTask : itemId.Score.Points;
				sum += score;
			}

			return sum;
		}

		/// <summary>
		/// A cell is acceptable when its main item is in AvailableMainItems, every blocker already
		/// on it is in AvailableLockItems (no blockers also passes), and no substrate is in
		/// DisabledSubstrateItems; a cell without a main item never is.
		/// </summary>
		private static bool IsCellAvailableAsTarget(Cell cell) {
			return cell.Item != null &&
			       LianaMechanicConstants.AvailableMainItems.Contains(cell.Item.ItemId) &&
			       cell.Blockers.Values.ToList().FirstOrDefault(c => !LianaMechanicConstants.AvailableLockItems.Contains(c.ItemId)) == null &&
			       !cell.Substrates.Values.Any(c => LianaMechanicConstants.DisabledSubstrateItems.Contains(c.ItemId));
		}

		/// <summary>
		/// Pairs a score entry with the TaskId of the item it came from, so the task check uses
		/// that item's task.
		/// </summary>
		private class ScoreObject {
			public readonly Score Score;
			public readonly TaskId TaskId;

			public ScoreObject(Score score, TaskId taskId) {
				this.Score = score;
				this.TaskId = taskId;
			}
		}

		/// <summary>
		/// Returns null when no entry matches; GetSumOfScoresForCell drops those before summing.
		/// </summary>
		private static Score GetScore(ItemId itemId) {
			return ScoreConstants.Scores.FirstOrDefault(s => s.ItemId == itemId);
		}
	}

	/// <summary>
	/// Item lists read by IsCellAvailableAsTarget.
	/// </summary>
	public static class LianaMechanicConstants {
		public static readonly List<ItemId> AvailableMainItems = new List<ItemId>()
		{
			ItemId.Tile,
			ItemId.DownItem,
			ItemId.Rune,
			ItemId.Spirit,
			ItemId.Owl,
			ItemId.Medallion
		};

		public static readonly List<ItemId> AvailableLockItems = new List<ItemId>()
		{
			ItemId.Cat,
			ItemId.Chain
		};

		public static readonly List<ItemId> DisabledSubstrateItems = new List<ItemId>()
		{
			ItemId.SpinnerCell
		};
	}
}
