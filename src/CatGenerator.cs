/*
 * Spawns cats from a cat box cell onto a target cell once enough tiles have been destroyed. Each
 * TryToGenerate call passes the target cell in CatGenerationSettings. The cat gets the target's
 * coordinates but is drawn at the box's position, and it is added as a blocker on the target cell.
 * The box then plays its generation animation. Destroyed tiles are counted between Initialize and
 * Dispose, and the count restarts after each cat.
 */
using System.Collections.Generic;
using UnityEngine;

public class CatGenerator : BaseGenerator
{
	/// <summary>
	/// The box cell from the generator data; valid only after Initialize.
	/// </summary>
	public ItemCoords Coords { get { return _data.Coords; } }

	private readonly IItemsPool _itemsPool;
	private readonly Field _field;
	private readonly ITaskController _taskController;
	private readonly IItemsDestroyController _itemsDestroyController;
	private readonly PositionHelper _positionHelper;
	private readonly ICatMechanic _catMechanic;

	private CatsGeneratorData _data;
	private int _destroyedItemsCount;
	private CatGenerationSettings _settings;
	private int _itemsLeft;

	public CatGenerator(IItemsPool itemsPool, Field field, ITaskController taskController, IItemsDestroyController itemsDestroyController, PositionHelper positionHelper, ICatMechanic catMechanic)
	{
		_itemsPool = itemsPool;
		_field = field;
		_taskController = taskController;
		_itemsDestroyController = itemsDestroyController;
		_positionHelper = positionHelper;
		_catMechanic = catMechanic;
	}

	public override GeneratorType GeneratorType
	{
		get { return GeneratorType.Cat; }
	}

	public override void Initialize(BaseGeneratorData data)
	{
		_itemsDestroyController.OnItemDestroyed += OnItemDestroyed;
		_data = data as CatsGeneratorData;
		_itemsLeft = _data.MaxCount;
	}

	public override BaseItem TryToGenerate(BaseGenerationSettings settings)
	{
		// Must be a CatGenerationSettings, since CanGenerate and the placement both read its
		// Coords.
		_settings = settings as CatGenerationSettings;
		if (!CanGenerate())
		{
			return null;
		}

		_destroyedItemsCount = 0;
		_itemsLeft--;
		CatData data = new CatData(_data.GetCatType());

		// The cat starts at the box's local position, one unit lower in z, while its cell
		// coordinates are already the target's.
		BaseItem item = _itemsPool.GetItemAndSetPosition(ItemType.Cat, data, _settings.Coords, _positionHelper.GetLocalPosition(_data.Coords, ItemType.CatBox).AddZ(-1));
		_field.AddAsBlocker(item, _settings.Coords);

		CatBox box = _field.GetCell(_data.Coords).Item as CatBox;
		if (box != null)
		{
			box.AnimateCatGeneration();
		}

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
		// Same rules as for bugs: a MaxCountOnField of 0 means no cap, IsInfinityCount skips the
		// remaining count, and Step tile destructions must have passed since the last cat.
		bool canGenerate = (GetCatsCountOnField() < _data.MaxCountOnField || _data.MaxCountOnField == 0) &&
		                   (_itemsLeft > 0 || _data.IsInfinityCount) &&
		                   !(_destroyedItemsCount < _data.Step);

		Cell cell = _field.GetCell(_settings.Coords);
		// The target cell needs an unblocked item whose type the cat mechanic lists as available
		// for moving.
		if (cell.Item == null || cell.IsUnderBlockers() || !_catMechanic.GetAvailableMainItemsForMove().Contains(cell.Item.ItemType))
		{
			canGenerate = false;
		}

		List<LevelTarget> targets = _taskController.CurrentTargets;
		List<LevelTarget> catTargets = targets.FindAll(c => c.Type == TaskType.Cats);
		// Completed only when every Cats target has Quantity 0 or less. With no Cats target at all
		// it stays true, so StopGenerateIfTaskComplete then stops generation, unlike in the bug
		// generator.
		bool isTargetCompleted = true;
		foreach (var target in catTargets)
		{
			if (target.Quantity > 0)
			{
				isTargetCompleted = false;
			}			
		}

		if (isTargetCompleted && _data.StopGenerateIfTaskComplete)
		{
			canGenerate = false;
		}

		return canGenerate;
	}

	private int GetCatsCountOnField()
	{
		int count = 0;
		Cell[,] cells = _field.Cells;

		for (int i = 0; i < cells.GetLength(0); i++)
		{
			for (int j = 0; j < cells.GetLength(1); j++)
			{
				Cell cell = cells[i, j];
				// A cell counts when it has an item and a Cat entry among its blockers.
				if (cell.Item != null && cell.Blockers.ContainsKey(ItemType.Cat))
				{
					count++;
				}
			}
		}

		return count;
	}
}

/// <summary>
/// Carries the target cell for one cat generation.
/// </summary>
public class CatGenerationSettings : BaseGenerationSettings
{
	public ItemCoords Coords { get; private set; }

	public CatGenerationSettings(ItemCoords coords)
	{
		Coords = coords;
	}
}
