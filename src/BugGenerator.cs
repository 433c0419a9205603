/*
 * Turns a tile or bomb at a fixed field cell into a bug once enough tiles have been destroyed.
 * Between Initialize and Dispose it counts destroyed tiles through the destroy controller's event.
 * TryToGenerate checks the on-field cap, the remaining count, the step threshold, the target cell
 * and the Bug task, then replaces the cell's item with a pooled bug. The destroyed-tile counter
 * restarts after each bug.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class BugGenerator : BaseGenerator
{
	private readonly IItemsPool _itemsPool;
	private readonly Field _field;
	private readonly ITaskController _taskController;
	private readonly IItemsDestroyController _itemsDestroyController;

	private BugGeneratorData _data;
	private int _destroyedItemsCount;
	/// <summary>
	/// Bugs still allowed; ignored when IsInfinityCount is set.
	/// </summary>
	private int _itemsLeft;

	public BugGenerator(IItemsPool itemsPool, Field field, ITaskController taskController, IItemsDestroyController itemsDestroyController)
	{
		_itemsPool = itemsPool;
		_field = field;
		_taskController = taskController;
		_itemsDestroyController = itemsDestroyController;
	}

	public override GeneratorType GeneratorType
	{
		get { return GeneratorType.Bug; }
	}

	public override void Initialize(BaseGeneratorData data)
	{
		_itemsDestroyController.OnItemDestroyed += OnItemDestroyed;
		_data = data as BugGeneratorData;
		_itemsLeft = _data.MaxCount;
	}

	public override BaseItem TryToGenerate(BaseGenerationSettings settings = null)
	{
		if (!CanGenerate())
		{
			return null;
		}

		// Restarting the step count means the next bug needs another Step tile destructions.
		_destroyedItemsCount = 0;
		_itemsLeft--;
		Cell cell = _field.GetCell(_data.Coords);

		// The replaced item is reported to tasks and returned to the pool before the bug takes its
		// cell.
		_taskController.CheckTasksForItem(cell.Item);
		_itemsPool.ReleaseItem(cell.Item);

		BugData data = new BugData();
		BaseItem item = _itemsPool.GetItem(ItemType.Bug, data, _data.Coords, ItemInitializationType.AtRuntime);
		_field.AddAsItem(item, _data.Coords);

		return item;
	}

	public override void Dispose()
	{
		base.Dispose();
		_itemsDestroyController.OnItemDestroyed -= OnItemDestroyed;
	}

	private void OnItemDestroyed(BaseItem item)
	{
		if (item.ItemType != ItemType.Tile)
		{
			return;
		}

		_destroyedItemsCount++;
	}

	private bool CanGenerate()
	{
		// Three rules: a MaxCountOnField of 0 means no cap, IsInfinityCount skips the remaining
		// count, and at least Step tiles must have been destroyed since the last bug. For example,
		// with Step 3, two destructions give false and the third gives true.
		bool canGenerate = (GetBugsCountOnField() < _data.MaxCountOnField || _data.MaxCountOnField == 0) &&
		                   (_itemsLeft > 0 || _data.IsInfinityCount) &&
		                   !(_destroyedItemsCount < _data.Step);

		Cell cell = _field.GetCell(_data.Coords);
		// Only an unblocked tile or bomb may be replaced.
		if (cell.Item == null || cell.IsUnderBlockers() || (cell.Item.ItemType != ItemType.Tile && cell.Item.ItemType != ItemType.Bomb))
		{
			canGenerate = false;
		}

		List<LevelTarget> targets = _taskController.CurrentTargets;
		LevelTarget target = targets.FirstOrDefault(c => c.Type == TaskType.Bug);
		// When the level has no Bug task, target is null and the task counts as not completed.
		bool isTargetCompleted = target != null && target.Quantity == 0;
		if (isTargetCompleted && _data.StopGenerateIfTaskComplete)
		{
			canGenerate = false;
		}

		return canGenerate;
	}

	private int GetBugsCountOnField()
	{
		int count = 0;
		Cell[,] cells = _field.Cells;

		for (int i = 0; i < cells.GetLength(0); i++)
		{
			for (int j = 0; j < cells.GetLength(1); j++)
			{
				Cell cell = cells[i, j];
				if (cell.Item != null && cell.Item.ItemType == ItemType.Bug)
				{
					count++;
				}
			}
		}

		return count;
	}
}
