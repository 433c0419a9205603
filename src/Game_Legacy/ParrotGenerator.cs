/*
 * Spawns parrots at one configured cell, replacing a Tile or Bomb there. It counts Tile
 * destructions reported by the damage dealer. A parrot spawns once that count reaches the model's
 * Step, while the field is under its parrot cap and the model's Count is not used up. Generation
 * also stops when the model asks for it and every parrot task is done. Initialize must be paired
 * with Dispose, which removes the destroyed-item subscription.
 */
namespace Game_Legacy
{
	public class ParrotGenerator : GeneratorWithChance<Match3.Models.Seasons.Levels.Generators.Cells.Classic.Chancable.Parrots.ParrotsGeneratorModel>
	{
		private readonly IItemsPool _itemsPool;
		private readonly Game_Legacy.GameField.IField _field;
		private readonly Game_Legacy.Tasks.ITasksManager _tasksManager;
		private readonly Game_Legacy.Damage.IDamageDealer _damageDealer;
		/// <summary>
		/// Tiles destroyed since the last spawn; reset to 0 each time a parrot is generated.
		/// </summary>
		private int _destroyedItemsCount;
		/// <summary>
		/// Starts at the model's Count and drops by one per spawn; ignored when IsInfinityCount is
		/// set.
		/// </summary>
		private int _itemsLeft;


		public ParrotGenerator(IItemsPool itemsPool, Game_Legacy.GameField.IField  field, Game_Legacy.Tasks.ITasksManager tasksManager, Game_Legacy.Damage.IDamageDealer damageDealer)
		{
			_itemsPool = itemsPool;
			_field = field;
			_tasksManager = tasksManager;
			_damageDealer = damageDealer;
		}

		public override GeneratorType GeneratorType
		{
			get { return GeneratorType.Parrot; }
		}

		public override void Initialize(Match3.Models.Seasons.Levels.Generators.Cells.GeneratorModel data)
		{
			base.Initialize(data);
			_damageDealer.OnItemDestroyed += OnItemDestroyed;
			_itemsLeft = _data.Count;
		}

		public override BaseItem TryToGenerate(BaseGenerationSettings settings = null)
		{
			if (!CanGenerate())
			{
				return null;
			}

			_destroyedItemsCount = 0;
			_itemsLeft--;

			Game_Legacy.GameField.Cell cell = _field.GetCell(_data.Coords);
			// The replaced Tile or Bomb counts toward its task before it returns to the pool, and
			// the new parrot takes its place in the field.
			cell.Item.TryToCompleteTask();
			_itemsPool.ReleaseItem(cell.Item);

			// The parrot's color comes from GetRandomSubtype over ItemColor and is passed as the
			// model's parameter.
			var itemModel = new Match3.Models.Seasons.Levels.Rows.Cells.Items.ItemModel(Scenes.Match3.Items.ItemId.Parrot, new Match3.Models.Seasons.Levels.Rows.Cells.Items.ItemModel.Param(this.GetRandomSubtype<Scenes.Match3.Items.ItemColor>()));
			BaseItem parrot = _itemsPool.GetItem(Scenes.Match3.Items.ItemId.Parrot, itemModel, _data.Coords, ItemInitializationType.AtRuntime);
			_field.AddAsItem(parrot, _data.Coords);
			return parrot;
		}

		public override void Dispose()
		{
			base.Dispose();
			_damageDealer.OnItemDestroyed -= OnItemDestroyed;
		}

		/// <summary>
		/// Only Tile destructions advance the step counter.
		/// </summary>
		private void OnItemDestroyed(BaseItem item)
		{
			if (item.ItemId != Scenes.Match3.Items.ItemId.Tile)
			{
				return;
			}

			_destroyedItemsCount++;
		}

		private bool CanGenerate()
		{
			// A MaxCountOnField of 0 means no cap. Example: with Step 3, two destroyed tiles give
			// false, and the third makes it true if the other checks pass.
			bool canGenerate = (GetParrotsCountOnField() < _data.MaxCountOnField || _data.MaxCountOnField == 0)
				&& (_itemsLeft > 0 || _data.IsInfinityCount)
				&& _destroyedItemsCount >= _data.Step;

			Game_Legacy.GameField.Cell cell = _field.GetCell(_data.Coords);
			// The && binds tighter than ||, so the cell is rejected when it is empty, under
			// blockers, or holds anything other than a Tile or Bomb.
			if (cell.Item == null || cell.IsUnderBlockers() || cell.Item.ItemId != Scenes.Match3.Items.ItemId.Tile && cell.Item.ItemId != Scenes.Match3.Items.ItemId.Bomb)
			{
				canGenerate = false;
			}

			// When no parrot task exists, this check never blocks generation. Tasks with
			// RemainingCount 0 or less count as complete.
			System.Collections.Generic.List<Task> parrotTasks = _tasksManager.Tasks.FindAll(task => task.TaskId == Scenes.Match3.Tasks.TaskId.Parrot);
			if (parrotTasks.Count > 0)
			{
				bool allTasksComplete = true;
				foreach (Task task in parrotTasks)
				{
					if (task.RemainingCount > 0)
					{
						allTasksComplete = false;
					}
				}

				if (allTasksComplete && _data.StopGenerateIfTaskComplete)
				{
					canGenerate = false;
				}
			}

			return canGenerate;
		}

		/// <summary>
		/// Parrots covered by a Chest or Totem blocker do not count toward the cap. For example,
		/// with a cap of 2, one free parrot and one under a chest give 1, leaving room for another.
		/// </summary>
		private int GetParrotsCountOnField()
		{
			int count = 0;
			Game_Legacy.GameField.Cell[,] cells = _field.Cells;
			int width = cells.GetLength(0);
			int height = cells.GetLength(1);
			for (int x = 0; x < width; x++)
			{
				for (int y = 0; y < height; y++)
				{
					Game_Legacy.GameField.Cell cell = cells[x, y];
					if (cell.Item != null
						&& cell.Item.ItemId == Scenes.Match3.Items.ItemId.Parrot
						&& !cell.Blockers.ContainsKey(Scenes.Match3.Items.ItemId.Chest)
						&& !cell.Blockers.ContainsKey(Scenes.Match3.Items.ItemId.Totem))
					{
						count++;
					}
				}
			}

			return count;
		}
	}
}
