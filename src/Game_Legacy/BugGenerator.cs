/*
 * Turns a Tile or Bomb at one fixed cell into a Bug item, with limits on spacing, total count,
 * bugs on the field and task progress. Initialize must run first: it stores the model, sets the
 * quota and subscribes to the damage dealer's item-destroyed event. That event counts destroyed
 * Tiles, and each successful TryToGenerate resets the count, so the model's Step is the number of
 * Tiles that must be destroyed between two bugs. Dispose unsubscribes from the event.
 */
using System.Linq;
using Game_Legacy.ComplexItems;
using Game_Legacy.Damage;
using Game_Legacy.GameField;
using Game_Legacy.Tasks;
using Match3.Models.Seasons.Levels.Drops;
using Match3.Models.Seasons.Levels.Generators.Cells;
using Match3.Models.Seasons.Levels.Generators.Cells.Classic.Bugs;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using Scenes.Match3.Tasks;
using Utils.Extensions;

namespace Game_Legacy
{
    public class BugGenerator : BaseGenerator
    {
        private readonly IItemsPool _itemsPool;
        private readonly IField _field;
        private readonly ITasksManager _tasksManager;
        private readonly IDamageDealer _damageDealer;
        
        /// <summary>
        /// Set in Initialize through an as-cast, so a model of another type leaves it null.
        /// </summary>
        private BugGeneratorModel _model;
        /// <summary>
        /// Tiles destroyed since the last bug was generated; it is reset to zero on each
        /// generation.
        /// </summary>
        private int _destroyedItemsCount;
        /// <summary>
        /// Bugs still allowed; the count is ignored when the model has IsInfinityCount set.
        /// </summary>
        private int _itemsLeft;
    
        public BugGenerator(IItemsPool itemsPool, IField field, ITasksManager tasksManager, IDamageDealer damageDealer)
        {
            _itemsPool = itemsPool;
            _field = field;
            _tasksManager = tasksManager;
            _damageDealer = damageDealer;
        }
        
        public override GeneratorType GeneratorType => GeneratorType.Bug;
        
        public override void Initialize(GeneratorModel data)
        {
            _damageDealer.OnItemDestroyed += OnItemDestroyed;
            _model = data as BugGeneratorModel;
            _itemsLeft = _model.Count;
        }
    
        /// <summary>
        /// The settings argument is not used. Null means no bug was made this call.
        /// </summary>
        public override BaseItem TryToGenerate(BaseGenerationSettings settings = null)
        {
            if (!CanGenerate())
                return null;

            _destroyedItemsCount = 0;
            _itemsLeft--;
            
            var cell = _field.GetCell(_model.Coords);
            // The existing Tile or Bomb first gets a chance to count toward its task, then goes
            // back to the pool before the bug takes its place.
            cell.Item.TryToCompleteTask();
            _itemsPool.ReleaseItem(cell.Item);

            var model = new ItemModel(ItemId.Bug);
            var newItem = _itemsPool.GetItem(ItemId.Bug, model, _model.Coords, ItemInitializationType.AtRuntime);
            _field.AddAsItem(newItem, _model.Coords);

            return newItem;
        }

        public override void Dispose()
        {
            base.Dispose();
            _damageDealer.OnItemDestroyed -= OnItemDestroyed;
        }

        private void OnItemDestroyed(BaseItem item)
        {
            if (item.ItemId != ItemId.Tile)
                return;
            
            _destroyedItemsCount ++;
        }
    
        private bool CanGenerate()
        {
            // A MaxCountOnField of 0 means no cap. For example, with Step 3 the third destroyed
            // Tile since the last bug opens the step gate.
            var can = (GetBugsCountOnField() < _model.MaxCountOnField || _model.MaxCountOnField == 0)
                      && (_itemsLeft > 0 || _model.IsInfinityCount)
                      && _destroyedItemsCount >= _model.Step;

            var cell = _field.GetCell(_model.Coords);
            // Because && binds tighter than ||, this blocks when the cell is empty, when it is
            // under blockers, or when its item is neither a Tile nor a Bomb.
            if (cell.Item == null || cell.IsUnderBlockers() || cell.Item.ItemId != ItemId.Tile &&
                cell.Item.ItemId != ItemId.Bomb)
                can = false;
            
            // Only the first Bug task is checked. Without such a task, task progress never blocks
            // generation.
            var task = _tasksManager.Tasks.FirstOrDefault(c => c.TaskId == TaskId.Bug);

            if (task != null)
            {
                var isTaskCompleted = task.RemainingCount == 0;

                if (isTaskCompleted && _model.StopGenerateIfTaskComplete)
                    can = false;
            }

            return can;
        }
    
        /// <summary>
        /// Bugs under a Chest or Totem blocker do not count toward MaxCountOnField.
        /// </summary>
        private int GetBugsCountOnField()
        {
            int bugsCount = 0;
        
            var field = _field.Cells;
            var rows = field.GetLength(0);
            var columns = field.GetLength(1);
        
            for (var i = 0; i < rows; i++)
            {
                for (var j = 0; j < columns; j++)
                {
                    var cell = field[i, j];
                    if (cell.Item != null && cell.Item.ItemId == ItemId.Bug && !cell.Blockers.ContainsKey(ItemId.Chest) && !cell.Blockers.ContainsKey(ItemId.Totem))
                        bugsCount++;
                }
            }
        
            return bugsCount;
        }
    }
}
