/*
 * Spawns Cat blockers on a target cell chosen by the caller, with the Cat's subtype picked at
 * random by weight. The cat is created at the position of the generator's own box cell and
 * registered at the target cell, and a CatBox found there plays its animation. Spacing, quota,
 * field cap and task checks work as in the other classic generators: destroyed Tiles are counted
 * through the damage dealer event, and the count resets on each spawn. GeneratorWithChance keeps
 * the typed model and does the weighted subtype pick. CatGenerationSettings carries the target
 * cell.
 */
using Game_Legacy.ComplexItems;
using Game_Legacy.Damage;
using Game_Legacy.Field.PositionHelpers;
using Game_Legacy.GameField;
using Game_Legacy.Tasks;
using Match3.Models.Seasons.Levels.Drops;
using Match3.Models.Seasons.Levels.Generators.Cells;
using Match3.Models.Seasons.Levels.Generators.Cells.Classic.Chancable;
using Match3.Models.Seasons.Levels.Generators.Cells.Classic.Chancable.Cats;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using Match3.Random;
using Missions.Parser.Match3;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using Scenes.Match3.Tasks;
using DrareRen.Match3;
using Utils.Extensions;

namespace Game_Legacy
{
    public class CatGenerator : GeneratorWithChance<CatsCellGeneratorModel>
    {
        private readonly IItemsPool _itemsPool;
        private readonly IField _field;
        private readonly ITasksManager _tasksManager;
        private readonly IDamageDealer _damageDealer;
        private readonly PositionHelper _positionHelper;

        private int _destroyedItemsCount;
        private CatGenerationSettings _settings;
        private int _itemsLeft;
    
        public CatGenerator(
            IItemsPool itemsPool,
            IField field,
            ITasksManager tasksManager,
            IDamageDealer damageDealer,
            PositionHelper positionHelper)
        {
            _itemsPool = itemsPool;
            _field = field;
            _tasksManager = tasksManager;
            _damageDealer = damageDealer;
            _positionHelper = positionHelper;
        }

        /// <summary>
        /// The generator's box cell, not the cell where cats are placed.
        /// </summary>
        public Coords Coords => _data.Coords;

        public override GeneratorType GeneratorType => GeneratorType.Cat;

        /// <summary>
        /// base.Initialize must run first, because it sets _data, which the quota line reads.
        /// </summary>
        public override void Initialize(GeneratorModel data)
        {
            base.Initialize(data);
            _damageDealer.OnItemDestroyed += OnItemDestroyed;
            _itemsLeft = _data.Count;
        }

        /// <summary>
        /// The settings must be a CatGenerationSettings. They are cast before the checks run, and
        /// their Coords give the target cell.
        /// </summary>
        public override BaseItem TryToGenerate(BaseGenerationSettings settings)
        {
            _settings = settings as CatGenerationSettings;
            if (!CanGenerate())
                return null;

            _destroyedItemsCount = 0;
            _itemsLeft--;
        
            var catModel = new ItemModel(ItemId.Cat, new ItemModel.Param(GetRandomSubtype<CatType>()));
            // The cat is registered at the target coords but placed at the box's local position,
            // moved by AddZ(-1).
            var newItem = _itemsPool.GetItemAndSetPosition(ItemId.Cat, catModel, _settings.Coords, _positionHelper.GetLocalPosition(_data.Coords, ItemId.CatBox).AddZ(-1));

            // The cat is added as a blocker on the target cell instead of through AddAsItem.
            _field.AddAsBlocker(newItem, _settings.Coords);

            // The animation plays only when the item at the box coords is a CatBox; otherwise it
            // is skipped.
            var catBox = _field.GetCell(_data.Coords).Item as CatBox;
            if (catBox != null)
            {
                catBox.AnimateCatGeneration();
            }
        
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
            // These are the same three gates as the other generators, and MaxCountOnField 0 means
            // no cap. Unlike the Bug and Owl generators, the state of the target cell is not
            // checked here.
            var can = (GetCatsCountOnField() < _data.MaxCountOnField || _data.MaxCountOnField == 0)
                      && (_itemsLeft > 0 || _data.IsInfinityCount)
                      && _destroyedItemsCount >= _data.Step;
        
            // All Cat tasks must be at zero for the check to count as complete. For example, with
            // remaining counts 0 and 3, generation keeps going.
            var tasks = _tasksManager.Tasks.FindAll(c => c.TaskId == TaskId.Cat);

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
        /// Counts cells that hold an item and a Cat blocker, skipping cells that also have a Chest
        /// or Totem blocker.
        /// </summary>
        private int GetCatsCountOnField()
        {
            int catsCount = 0;
        
            var field = _field.Cells;
            var rows = field.GetLength(0);
            var columns = field.GetLength(1);
        
            for (var i = 0; i < rows; i++)
            {
                for (var j = 0; j < columns; j++)
                {
                    var cell = field[i, j];
                    if (cell.Item != null && cell.Blockers.ContainsKey(ItemId.Cat) && !cell.Blockers.ContainsKey(ItemId.Chest) && !cell.Blockers.ContainsKey(ItemId.Totem))
                        catsCount++;
                }
            }
        
            return catsCount;
        }
    }

    public class CatGenerationSettings : BaseGenerationSettings
    {
        public CatGenerationSettings(Coords coords)
        {
            Coords = coords;
        }
        
        public Coords Coords { get; private set; }
    }

    /// <summary>
    /// Subclasses call base.Initialize to get the model typed as TModel. A model of another type
    /// leaves _data null.
    /// </summary>
    public abstract class GeneratorWithChance<TModel> : BaseGenerator where TModel : ChanceGeneratorModel
    {
        protected TModel _data;

        public override void Initialize(GeneratorModel data)
        {
            _data = data as TModel;
        }

        /// <summary>
        /// Adds up all chances, draws a random value from Match3Random.Range(0, total) and walks
        /// the cumulative sum until it reaches the draw. For example, chances 1 and 3 give a total
        /// of 4; a draw of 2.5 passes the first entry (1) and picks the second (4 ≥ 2.5). The
        /// SubType string becomes T through ToEnum.
        /// </summary>
        protected T GetRandomSubtype<T>()
        {
            float maxChance = 0f;
            _data.Chances.ForEach(chanceData => maxChance += chanceData.Chance);
            
            var random = Match3Random.Range(0, maxChance);
            float chance = 0f;
        
            foreach (var chanceData in _data.Chances)
            {
                chance += chanceData.Chance;
                if (chance >= random)
                    return chanceData.SubType.ToEnum<T>();
            }

            // Reached only when no cumulative sum reaches the draw, for example with an empty
            // Chances list.
            return default(T);
        }
    }
}
