/*
 * Replaces a Tile or Bomb at the generator's fixed cell with an Owl whose color is picked at
 * random by weight from the model's chances. It works like the Bug generator, with Initialize
 * first, then TryToGenerate calls, then Dispose. The differences are the Owl color, a field cap
 * that counts only simple Owls, and a task check that requires every Owl task to be complete.
 */
using Game_Legacy.Damage;
using Game_Legacy.GameField;
using Game_Legacy.Tasks;
using Match3.Models.Seasons.Levels.Drops;
using Match3.Models.Seasons.Levels.Generators.Cells;
using Match3.Models.Seasons.Levels.Generators.Cells.Classic.Chancable.Owls.V1;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using Match3.Random;
using Missions.Parser.Match3;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using Scenes.Match3.Items.Components.Supers;
using Scenes.Match3.Tasks;
using Utils.Extensions;

namespace Game_Legacy
{
    public class OwlGenerator : GeneratorWithChance<OwlsGeneratorV1Model>
    {
        private readonly IItemsPool _itemsPool;
        private readonly IField _field;
        private readonly ITasksManager _tasksManager;
        private readonly IDamageDealer _damageDealer;
        
        private int _destroyedItemsCount;
        private int _itemsLeft;
    
        public OwlGenerator(IItemsPool itemsPool, IField field, ITasksManager tasksManager, IDamageDealer damageDealer)
        {
            _itemsPool = itemsPool;
            _field = field;
            _tasksManager = tasksManager;
            _damageDealer = damageDealer;
        }
        
        public override GeneratorType GeneratorType => GeneratorType.Owl;
        
        /// <summary>
        /// base.Initialize sets _data, so it must come before the quota is read.
        /// </summary>
        public override void Initialize(GeneratorModel data)
        {
            base.Initialize(data);
            _damageDealer.OnItemDestroyed += OnItemDestroyed;
            _itemsLeft = _data.Count;
        }
    
        /// <summary>
        /// The settings are not used. A null result means the checks failed.
        /// </summary>
        public override BaseItem TryToGenerate(BaseGenerationSettings settings = null)
        {
            if (!CanGenerate())
                return null;

            _destroyedItemsCount = 0;
            _itemsLeft--;
            
            var cell = _field.GetCell(_data.Coords);
            // The replaced item first gets a chance to count toward its task, then returns to the
            // pool.
            cell.Item.TryToCompleteTask();
            _itemsPool.ReleaseItem(cell.Item);
            
            // The chance entries' SubType values are read as ItemColor.
            var model = new ItemModel(ItemId.Owl, new ItemModel.Param(GetRandomSubtype<ItemColor>()));
            var newItem = _itemsPool.GetItem(ItemId.Owl, model, _data.Coords, ItemInitializationType.AtRuntime);
            _field.AddAsItem(newItem, _data.Coords);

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
            // MaxCountOnField 0 means no cap. Step counts Tiles destroyed since the last owl, and
            // the quota is ignored when IsInfinityCount is set.
            var can = (GetOwlsCountOnField() < _data.MaxCountOnField || _data.MaxCountOnField == 0)
                      && (_itemsLeft > 0 || _data.IsInfinityCount)
                      && _destroyedItemsCount >= _data.Step;
        
            var cell = _field.GetCell(_data.Coords);
            // With && binding tighter, this fails on an empty cell, a cell under blockers, or an
            // item that is neither a Tile nor a Bomb.
            if (cell.Item == null || cell.IsUnderBlockers() || cell.Item.ItemId != ItemId.Tile &&
                cell.Item.ItemId != ItemId.Bomb)
                can = false;
            
            // Every Owl task must be at zero remaining before StopGenerateIfTaskComplete stops
            // generation.
            var tasks = _tasksManager.Tasks.FindAll(c => c.TaskId == TaskId.Owl);

            if (tasks.Count > 0)
            {
                var isTaskCompleted = true;
                foreach (var task in tasks)
                {
                    if (task.RemainingCount > 0)
                        isTaskCompleted = false;
                }

                if (isTaskCompleted && _data.StopGenerateIfTaskComplete)
                    can = false;
            }

            return can;
        }
    
        /// <summary>
        /// Only Owls whose super is Simple and that are not under a Chest or Totem count toward the
        /// cap.
        /// </summary>
        private int GetOwlsCountOnField()
        {
            int owlsCount = 0;
        
            var field = _field.Cells;
            var rows = field.GetLength(0);
            var columns = field.GetLength(1);
        
            for (var i = 0; i < rows; i++)
            {
                for (var j = 0; j < columns; j++)
                {
                    var cell = field[i, j];
                    if (cell.Item != null && cell.Item.ItemId == ItemId.Owl && cell.Item.GetSuperableProperty().SuperId == SuperId.Simple && !cell.Blockers.ContainsKey(ItemId.Chest) && !cell.Blockers.ContainsKey(ItemId.Totem))
                        owlsCount++;
                }
            }
        
            return owlsCount;
        }
    }
}
