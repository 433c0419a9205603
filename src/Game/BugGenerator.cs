/*
 * Turns one configured cell into a bug once enough tiles have been destroyed since the last spawn.
 * Initialize subscribes to item-destroyed events, and the tile counter they raise gates
 * TryToGenerate. TryToGenerate also checks the remaining supply, the bug cap, what the cell holds
 * and the bug task. Dispose must be called to unsubscribe.
 */
using Game.Field;
using Game;
using System.Linq;
using Game.Damage;
using Game.Task;

namespace Game
{
	public class BugGenerator : BaseGenerator
	{
		private readonly IItemsPool _itemsPool;
		private readonly IFieldModel _fieldModel;
		private readonly ITaskController _taskController;
		private readonly IDamageController _damageController;

		public BugGenerator(IItemsPool itemsPool, IFieldModel fieldModel, ITaskController taskController,
			IDamageController damageController)
		{
			_itemsPool = itemsPool;
			_fieldModel = fieldModel;
			_taskController = taskController;
			_damageController = damageController;
		}

		public override GeneratorType GeneratorType
		{
			get { return GeneratorType.Bug; }
		}

		private BugGeneratorData _data;
		/// <summary>
		/// Counts tiles destroyed since the last successful spawn; each spawn resets it to zero.
		/// </summary>
		private int _destroyedItemsCount;

		private int _itemsLeft;


		public override void Initialize(BaseGeneratorData data)
		{
			_damageController.OnItemDestroyed += OnItemDestroyed;
			// Expects a BugGeneratorData; any other type makes the cast yield null, and the next
			// line then throws.
			_data = data as BugGeneratorData;
			_itemsLeft = _data.MaxCount;
		}


		public override BaseItem TryToGenerate(BaseGenerationSettings settings = null)
		{
			if (!CanGenerate())
			{
				return null;
			}

			_destroyedItemsCount = 0;
			// This is decremented even when supply is infinite, so it may go below zero; in that
			// case CanGenerate relies on IsInfinityCount.
			_itemsLeft--;

			Cell cell = _fieldModel.GetCell(_data.Coords);
			// The replaced item is reported to the task controller and returned to the pool, then
			// the bug is created and placed at the same coordinates.
			_taskController.CheckTasksForItem(cell.Item);
			_itemsPool.ReleaseItem(cell.Item);
			BugData bugData = new BugData();
			var bug = _itemsPool.GetItem(ItemType.Bug, bugData, _data.Coords, ItemInitializationType.AtRuntime);
			_fieldModel.AddAsItem(bug, _data.Coords);
			return bug;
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
			// A MaxCountOnField of 0 means no cap; with Step 3, spawning becomes allowed once
			// three tiles are destroyed, since !(3 < 3) holds.
			bool result = (GetBugsCountOnField() < _data.MaxCountOnField || _data.MaxCountOnField == 0) &&
			              (_itemsLeft > 0 || _data.IsInfinityCount) &&
			              !(_destroyedItemsCount < _data.Step);

			Cell cell = _fieldModel.GetCell(_data.Coords);
			// The cell must hold a Tile or a Bomb that is not under blockers.
			if (cell.Item == null || cell.IsUnderBlockers() ||
			    (cell.Item.ItemType != ItemType.Tile && cell.Item.ItemType != ItemType.Bomb))
			{
				result = false;
			}

			// Only the first bug target is checked; it counts as complete when its Quantity is
			// zero.
			LevelTarget target = _taskController.CurrentTargets.FirstOrDefault(c => c.Type == TaskType.Bug);
			if (target != null)
			{
				bool targetComplete = target.Quantity == 0;
				if (targetComplete && _data.StopGenerateIfTaskComplete)
				{
					result = false;
				}
			}

			return result;
		}

		private int GetBugsCountOnField()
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
					if (cell.Item != null && cell.Item.ItemType == ItemType.Bug)
					{
						count++;
					}
				}
			}

			return count;
		}
	}
}
