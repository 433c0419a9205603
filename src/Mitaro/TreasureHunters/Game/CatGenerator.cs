/*
 * Spawns cat blockers on cells chosen by the caller, animated out of a box at the generator's own
 * coordinates, once enough tiles have been destroyed since the last cat. Initialize subscribes to
 * tile destruction and sets the allowance. TryToGenerate stores the caller's settings, asks
 * CanGenerate, then takes a pooled cat and adds it as a blocker on the requested cell. Dispose
 * removes the subscription.
 */
namespace Mitaro.TreasureHunters.Game
{
    using Mechanics;
    using Task;
    using Field;
    using Damage;
    using UnityEngine;
    
    public class CatGenerator : BaseGenerator
    {
        public override GeneratorType GeneratorType => GeneratorType.Cat;

        private readonly IItemsPool _itemsPool;
        private readonly IFieldModel _fieldModel;
        private readonly ITaskController _taskController;
        private readonly IDamageController _damageController;
        private readonly PositionHelper _positionHelper;
        private readonly ICatMechanic _catMechanic;
        
        private CatsGeneratorData _data;
        private int _destroyedItemsCount = 0;
        /// <summary>
        /// Settings from the latest TryToGenerate call; they name the cell that receives the cat.
        /// </summary>
        private CatGenerationSettings _settings;
        private int _itemsLeft;

        public ItemCoords Coords => this._data.Coords;
        
        public CatGenerator(IItemsPool itemsPool, IFieldModel fieldModel, ITaskController taskController, IDamageController damageController, PositionHelper positionHelper, ICatMechanic catMechanic)
        {
            this._itemsPool = itemsPool;
            this._fieldModel = fieldModel;
            this._taskController = taskController;
            this._damageController = damageController;
            this._positionHelper = positionHelper;
            this._catMechanic = catMechanic;
        }

        public override void Initialize(BaseGeneratorData data)
        {
            this._damageController.OnItemDestroyed += this.OnItemDestroyed;
            this._data = data as CatsGeneratorData;
            this._itemsLeft = this._data.MaxCount;
        }

        /// <summary>
        /// Settings must be a CatGenerationSettings; otherwise this field is null, and reading its
        /// coordinates after the checks pass throws.
        /// </summary>
        public override BaseItem TryToGenerate(BaseGenerationSettings settings)
        {
            this._settings = settings as CatGenerationSettings;

            if (this.CanGenerate() == false)
            {
                return null;
            }

            this._destroyedItemsCount = 0;
            this._itemsLeft--;
            var catData = new CatData(this._data.GetCatType());

            // The cat starts at the box's local position moved one unit along z, while its logical
            // cell is the requested one.
            var cat = this._itemsPool.GetItemAndSetPosition(ItemType.Cat, catData, this._settings.Coords, this._positionHelper.GetLocalPosition(this._data.Coords, ItemType.CatBox).AddZ(-1));
            
            // Added as a blocker, so it sits over the cell's item rather than replacing it.
            this._fieldModel.AddAsBlocker(cat, this._settings.Coords);

            // A CatBox at the generator's coordinates is the only item that plays the animation.
            if (this._fieldModel.GetCell(this._data.Coords).Item is CatBox catBox)
            {
                catBox.AnimateCatGeneration();
            }
            
            return cat;
        }

        public override void Dispose()
        {
            base.Dispose();
            this._damageController.OnItemDestroyed -= this.OnItemDestroyed;
        }

        private void OnItemDestroyed(BaseItem item)
        {
            if (item.ItemType != ItemType.Tile)
            {
                return;
            }

            this._destroyedItemsCount++;
        }

        private bool CanGenerate()
        {
            // Under the on-field limit (zero means no limit), allowance left or infinite, and at
            // least Step tiles destroyed since the last cat.
            var generationConditions =
                (this.GetCatsCountOnField() < this._data.MaxCountOnField || this._data.MaxCountOnField == 0) && 
                (this._itemsLeft > 0 || this._data.IsInfinityCount)
                && !(this._destroyedItemsCount < this._data.Step);

            // Every cats task is checked, and the goal counts as complete only when all of them
            // have reached zero.
            var catTargets = this._taskController.CurrentTargets.FindAll(c => c.Type == TaskType.Cats);
            if(catTargets.Count > 0)
            {
                var isTaskComplete = true;
                foreach(var catTarget in catTargets)
                {
                    if(catTarget.Quantity > 0)
                    {
                        isTaskComplete = false;
                    }
                }
                if(isTaskComplete && this._data.StopGenerateIfTaskComplete)
                {
                    generationConditions = false;
                }
            }

            return generationConditions;
        }
        
        private int GetCatsCountOnField()
        {
            var count = 0;
            
            var cells = this._fieldModel.Cells;
            var x = cells.GetLength(0);
            var y = cells.GetLength(1);

            for (var i = 0; i < x; i++)
            {
                for (var j = 0; j < y; j++)
                {
                    var cell = cells[i, j];

                    if (cell.Item == null)
                    {
                        continue;
                    }

                    // Cells with no item are skipped above, so a cat blocker on an empty cell is
                    // not counted.
                    if (cell.Blockers.ContainsKey(ItemType.Cat))
                    {
                        count++;
                    }
                }
            }

            return count;
        }
    }

    /// <summary>
    /// Carries the target cell that CatGenerator.TryToGenerate places the cat on.
    /// </summary>
    public class CatGenerationSettings : BaseGenerationSettings
    {
        public ItemCoords Coords { get; private set; }

        public CatGenerationSettings(ItemCoords coords)
        {
            this.Coords = coords;
        }
    }
}
