/*
 * Moves each unblocked spirit step by step onto adjacent items of its own colour, replacing them,
 * then collects spirits whose Moves reach zero. Work proceeds in rounds: spirits claim targets,
 * move together, and the coroutine waits for every move callback. Finished spirits are then
 * collected and awaited. The counters _movingSpirits and _collectingSpirits are shared with the
 * callbacks and must return to zero before each round continues.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SpiritMechanic : BaseMechanic
{
	private readonly Field _field;
	private readonly IItemsPool _itemsPool;
	private int _movingSpirits;
	private int _collectingSpirits;

	/// <summary>
	/// Main item types a spirit may step onto.
	/// </summary>
	private static List<ItemType> _availableMainItemsForMove = new List<ItemType>
	{
		ItemType.Bomb, ItemType.Owl, ItemType.Tile
	};

	public SpiritMechanic(Field field, IItemsPool itemsPool)
	{
		_field = field;
		_itemsPool = itemsPool;
	}

	public override MechanicType MechanicType => MechanicType.Spirit;

	public override IEnumerator Execute()
	{
		var spirits = GetMovableSpirits();

		if (spirits.Count == 0)
		{
			IsCompleted = true;
			yield break;
		}

		_movingSpirits = 0;
		_collectingSpirits = 0;

		// The loop ends after a round in which no spirit moved; collection still runs in that
		// round.
		while (true)
		{
			var alreadyUsedTargets = new List<ItemCoords>();
			var isSpiritMoved = false;
			foreach (var spirit in spirits)
			{
				if (spirit.Moves == 0)
				{
					continue;
				}

				var availableMoves = GetAvailableMoves(spirit);
				// Targets claimed earlier in this round are removed so two spirits never pick the
				// same cell.
				availableMoves.RemoveAll(c => alreadyUsedTargets.Contains(c));
				if (availableMoves.Count == 0)
				{
					continue;
				}

				// Every available move of this spirit is claimed, not only the chosen one.
				// Example: S1 and S2 both see (2,3), and S1 also sees (2,4). S1 claims both, so S2
				// can take neither this round.
				alreadyUsedTargets.AddRange(availableMoves);
				isSpiritMoved = true;
				_movingSpirits++;
				var targetCoords = availableMoves[UnityEngine.Random.Range(0, availableMoves.Count)];
				spirit.Move(targetCoords, OnSpiritMoveFinished);
			}

			// If a Move never invokes its callback, this wait never ends.
			while (_movingSpirits > 0)
			{
				yield return new WaitForEndOfFrame();
			}

			// Also catches spirits that started with Moves at zero, since they never moved.
			var collectableSpirits = spirits.FindAll(c => c.Moves == 0);
			if (collectableSpirits.Count > 0)
			{
				spirits.RemoveAll(c => collectableSpirits.Contains(c));
				foreach (var spirit in collectableSpirits)
				{
					_collectingSpirits++;
					spirit.Collect(OnSpiritCollectFinished);
				}

				while (_collectingSpirits > 0)
				{
					yield return new WaitForEndOfFrame();
				}
			}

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
		_field.GetCell(spirit.Coords).Item = null;
		spirit.Coords = targetCoords;
		var cell = _field.GetCell(targetCoords);
		var item = cell.Item;
		// The task check is raised for the replaced item before it goes back to the pool.
		EventPublisher.Publish(new Events.GameEvents.CheckTask(item, true));
		_itemsPool.ReleaseItem(item);
		cell.Item = spirit;
		_movingSpirits--;
	}

	private List<Spirit> GetMovableSpirits()
	{
		var movableSpirits = new List<Spirit>();
		var field = _field.Cells;
		var sizeI = field.GetLength(0);
		var sizeJ = field.GetLength(1);
		for (var i = 0; i < sizeI; i++)
		{
			for (var j = 0; j < sizeJ; j++)
			{
				var cell = field[i, j];
				if (cell.Item == null || cell.Item.ItemType != ItemType.Spirit || cell.IsUnderBlockers())
				{
					continue;
				}

				movableSpirits.Add(cell.Item as Spirit);
			}
		}

		return movableSpirits;
	}

	/// <summary>
	/// Checks all eight neighbours. A target must be unblocked, of an allowed type, not SuperLong
	/// and the same colour as the spirit.
	/// </summary>
	private List<ItemCoords> GetAvailableMoves(Spirit spirit)
	{
		var availableCoords = new List<ItemCoords>();
		var coord = spirit.Coords;
		// The spirit must have a colourable property, since its Color is read directly.
		var spiritColor = spirit.GetColorableProperty().Color;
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

				if (i == coord.I && j == coord.J)
				{
					continue;
				}

				var cell = _field.Cells[i, j];
				if (cell.Item == null || cell.IsUnderBlockers() ||
				    !_availableMainItemsForMove.Contains(cell.Item.ItemType))
				{
					continue;
				}

				var superable = cell.Item.GetSuperableProperty();
				if (superable != null && superable.SuperType == SuperType.SuperLong)
				{
					continue;
				}

				var colorable = cell.Item.GetColorableProperty();
				if (colorable == null || colorable.Color != spiritColor)
				{
					continue;
				}

				availableCoords.Add(cell.Item.Coords);
			}
		}

		return availableCoords;
	}
}
