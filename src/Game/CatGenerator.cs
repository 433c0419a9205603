/*
 * Spawns cats from a cat box cell onto a cell the caller supplies, once enough tiles have been
 * destroyed since the last spawn. Initialize subscribes to item-destroyed events, which drive the
 * tile counter. TryToGenerate checks supply, the on-field cap and the cat tasks, then places a cat
 * as a blocker and animates the box. Dispose unsubscribes.
 */
using Game.Field;
using Game;
using System;
using System.Collections.Generic;
using Game.Damage;
using Game.Mechanics;
using Game.Task;

namespace Game
{
	public class CatGenerator : BaseGenerator
	{
		private readonly IItemsPool _itemsPool;
		private readonly IFieldModel _fieldModel;
		private readonly ITaskController _taskController;
		private readonly IDamageController _damageController;
		private readonly PositionHelper _positionHelper;
		private readonly ICatMechanic _catMechanic;

		/// <summary>
		/// Only Initialize sets this; Coords and every generation call read it, so Initialize must
		/// run first.
		/// </summary>
		private CatsGeneratorData _data;
		private int _destroyedItemsCount;
		/// <summary>
		/// Kept from the latest TryToGenerate call; it supplies the cell the cat lands on.
		/// </summary>
		private CatGenerationSettings _settings;

		public CatGenerator(IItemsPool itemsPool, IFieldModel fieldModel, ITaskController taskController, 
			IDamageController damageController, PositionHelper positionHelper, ICatMechanic catMechanic)
		{
			_itemsPool = itemsPool;
			_fieldModel = fieldModel;
			_taskController = taskController;
			_damageController = damageController;
			_positionHelper = positionHelper;
			_catMechanic = catMechanic;
		}

		public ItemCoords Coords
		{
			get { return _data.Coords; }
		}

		public override GeneratorType GeneratorType
		{
			get { return GeneratorType.Cat; }
		}

		private int _itemsLeft;

		public override void Initialize(BaseGeneratorData data)
		{
			_damageController.OnItemDestroyed += OnItemDestroyed;
			_data = data as CatsGeneratorData;
			_itemsLeft = _data.MaxCount;
		}

		public override BaseItem TryToGenerate(BaseGenerationSettings settings)
		{
			// The settings must be a CatGenerationSettings; otherwise _settings is null, and once
			// the checks pass, reading _settings.Coords throws.
			_settings = settings as CatGenerationSettings;
			if (!CanGenerate())
			{
				return null;
			}

			_destroyedItemsCount = 0;
			_itemsLeft--;

			CatData catData = new CatData(_data.GetCatType());
			// The cat is registered at the target cell, but its position is set to the box's local
			// position, moved one unit toward -Z.
			BaseItem item = _itemsPool.GetItemAndSetPosition(ItemType.Cat, catData, _settings.Coords,
				_positionHelper.GetLocalPosition(_data.Coords, ItemType.CatBox).AddZ(-1f));

			_fieldModel.AddAsBlocker(item, _settings.Coords);
			// The box animates only if the generator's own cell still holds a CatBox.
			var catBox = _fieldModel.GetCell(_data.Coords).Item as CatBox;
			if (catBox != null)
			{
				catBox.AnimateCatGeneration();
			}
			
			return item;
		}

		public override void Dispose()
		{
			base.Dispose();
			_damageController.OnItemDestroyed -= OnItemDestroyed;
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
			// An on-field cap of 0 means unlimited, and at least Step tiles must have been
			// destroyed; the spawn cell's contents are not checked here.
			bool result = (GetCatsCountOnField() < _data.MaxCountOnField || _data.MaxCountOnField == 0) &&
			              (_itemsLeft > 0 || _data.IsInfinityCount) &&
			              !(_destroyedItemsCount < _data.Step);

			List<LevelTarget> targets = _taskController.CurrentTargets.FindAll(c => c.Type == TaskType.Cats);

			if (targets.Count > 0)
			{
				// The cat task counts as complete only when every cat target has a Quantity of 0
				// or less; with no cat targets, the stop flag has no effect.
				bool catsTargetComplete = true;
				foreach (LevelTarget target in targets)
				{
					if (target.Quantity > 0)
					{
						catsTargetComplete = false;
					}
				}

				if (catsTargetComplete && _data.StopGenerateIfTaskComplete)
				{
					result = false;
				}
			}

			return result;
		}

		private int GetCatsCountOnField()
		{
			int count = 0;
			Cell cell;
			Cell[,] cells = _fieldModel.Cells;
			int columnsCount = cells.GetLength(0);
			int rowsCount = cells.GetLength(1);

			for (int column = 0; column < columnsCount; column++)
			{
				for (int row = 0; row < rowsCount; row++)
				{
					cell = cells[column, row];
					// A cell counts only when it has an item and its blockers include a Cat.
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
	/// Carries the cell a cat should be placed on into TryToGenerate.
	/// </summary>
	public class CatGenerationSettings : BaseGenerationSettings
	{
		
		public CatGenerationSettings(ItemCoords coords)
		{
			Coords = coords;
		}

		public ItemCoords Coords { get; private set; }
	}
}
