/*
 * Spreads sand across the field. Each Execute picks one random sand with a valid orthogonal
 * neighbour and adds a new sand blocker there, then completes. If any sand was destroyed since the
 * last Execute, that turn spreads nothing and only clears the flag. Destruction is learned through
 * the items destroy controller's event, subscribed between Initialize and Dispose.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Events;
using UnityEngine;

public class SandMechanic : BaseMechanic
{
	private readonly Field _field;
	private readonly IItemsPool _itemsPool;
	private readonly IItemsDestroyController _itemsDestroyController;
	private readonly SandMechanicView _view;

	/// <summary>
	/// Set by OnItemDestroyed; several sand destructions still cancel just one spread.
	/// </summary>
	private bool _wasDestroyed;

	public SandMechanic(Field field, IItemsPool itemsPool, IItemsDestroyController itemsDestroyController,
		SandMechanicView view)
	{
		_field = field;
		_itemsPool = itemsPool;
		_itemsDestroyController = itemsDestroyController;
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

		var sands = GetSands();
		// Sands are shuffled so the spreading sand is random; the loop stops after the first
		// successful spread.
		sands = sands.OrderBy(a => Guid.NewGuid()).ToList();
		foreach (var sand in sands)
		{
			var targets = GetAvailableTargets(sand);

			if (targets.Count == 0)
			{
				continue;
			}

			var target = targets[UnityEngine.Random.Range(0, targets.Count)];
			var sandData = new SandData();
			var newSand = _itemsPool.GetItem(ItemType.Sand, sandData, target, ItemInitializationType.AtRuntime) as Sand;
			_field.AddAsBlocker(newSand, target);
			// Waits 0.2s after placing the blocker before the mechanic completes.
			yield return new WaitForSeconds(0.2f);

			break;
		}

		IsCompleted = true;
	}

	public override void Initialize()
	{
		base.Initialize();
		_itemsDestroyController.OnItemDestroyed += OnItemDestroyed;
	}

	public override void Dispose()
	{
		base.Dispose();
		_itemsDestroyController.OnItemDestroyed -= OnItemDestroyed;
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
		var sands = new List<Sand>();
		var field = _field.Cells;
		// Scans the whole Cells array using its real dimensions.
		var sizeI = field.GetLength(0);
		var sizeJ = field.GetLength(1);
		for (var i = 0; i < sizeI; i++)
		{
			for (var j = 0; j < sizeJ; j++)
			{
				var cell = field[i, j];
				if (cell.Blockers.ContainsKey(ItemType.Sand))
				{
					sands.Add(cell.Blockers[ItemType.Sand] as Sand);
				}
			}
		}

		return sands;
	}

	private List<ItemCoords> GetAvailableTargets(Sand sand)
	{
		var targets = new List<ItemCoords>();
		var coord = sand.Coords;
		for (var i = coord.I - 1; i <= coord.I + 1; i++)
		{
			if (!_field.IsCorrectCoord(i))
			{
				continue;
			}

			for (var j = coord.J - 1; j <= coord.J + 1; j++)
			{
				if (!_field.IsCorrectCoord(j))
				{
					continue;
				}

				// Skips diagonals, leaving up, down, left, right and the sand's own cell.
				if (i != coord.I && j != coord.J)
				{
					continue;
				}

				var cell = _field.Cells[i, j];
				// The sand's own cell and neighbours already holding sand drop out here, because a
				// Sand blocker is not in AvailableLockItems. A target needs an allowed main item,
				// and any blockers on it must be Cat or Chain.
				if (cell.Item == null || !_view.AvailableMainItems.Contains(cell.Item.ItemType) ||
				    cell.Blockers.Values.ToList().FirstOrDefault(c => !_view.AvailableLockItems.Contains(c.ItemType)) !=
				    null)
				{
					continue;
				}

				targets.Add(cell.Item.Coords);
			}
		}

		return targets;
	}
}
