using System.Linq;
using Match3.Damage.Signals;
using Match3.Fields;
using Match3.Models.Seasons.Levels.Generators.Cells.Classic.Chancable;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using Match3.Random;
using Match3.Tasks.Signals;
using Models.Roots.Players.Scenes.Match3;
using Scenes.Match3.Items;
using Scenes.Match3.Items.Signals;
using Scenes.Match3.Tasks;
using Utils.Extensions;

namespace Match3.Items.Generators.Generators.ChanceGenerators
{
    using ItemColor = global::Scenes.Match3.Items.ItemColor;

    /// <summary>
    /// A cell that turns its tile (or bomb) into a creature every Step destroyed tiles, while the
    /// field holds fewer than MaxCountOnField of them (0: no limit), the count is not used up
    /// (unless infinite) and, if the level says so, the creature's tasks are not all done. The
    /// creature's colour is drawn by the model's chances.
    /// </summary>
    public abstract class ChanceGenerator<TModel> : Generator where TModel : ChanceGeneratorModel
    {
        private readonly Field _field;
        private readonly TasksModel _tasksModel;
        private readonly CheckTaskForItem _checkTaskForItem;
        private readonly ReleaseItem _releaseItem;

        private TModel _model;
        private int _destroyedTilesCount;
        private int _itemsLeft;

        protected ChanceGenerator(Field field, TasksModel tasksModel, ItemHasBeenDestroyed itemHasBeenDestroyed,
            CheckTaskForItem checkTaskForItem, ReleaseItem releaseItem)
        {
            _field = field;
            _tasksModel = tasksModel;
            _checkTaskForItem = checkTaskForItem;
            _releaseItem = releaseItem;
            itemHasBeenDestroyed += OnItemHasBeenDestroyed;
        }

        protected abstract ItemId ItemId { get; }

        protected abstract TaskId TaskId { get; }

        public void Initialize(TModel model)
        {
            _model = model;
            _itemsLeft = model.Count;
        }

        /// <summary>
        /// The replaced tile gets its task credit and goes back to the pool; the creature comes
        /// out of the pool into its cell.
        /// </summary>
        public IItem TryToGenerate()
        {
            if (!CanGenerate())
                return null;

            _destroyedTilesCount = 0;
            _itemsLeft--;

            var cell = _field.GetCell(_model.Coords);
            _checkTaskForItem.Fire(cell.Item);
            _releaseItem.Fire(cell.Item);

            var itemModel = new ItemModel(ItemId, new ItemModel.Param(GetRandomColor()));
            var item = _field.CreateItem(ItemId).PutInCellAsMain(_model.Coords);
            item.Setup(itemModel, CreatingMoment.Playing, _model.Coords);
            return item;
        }

        private bool CanGenerate()
        {
            var cell = _field.GetCell(_model.Coords);
            if (cell.Item == null || cell.IsUnderBlockers() ||
                cell.Item.ItemId != ItemId.Tile && cell.Item.ItemId != ItemId.Bomb)
                return false;

            if (_model.StopGenerateIfTaskComplete && _tasksModel.IsInCurrentTasks(TaskId) &&
                _tasksModel.IsCurrentTaskComplete(TaskId))
                return false;

            return (_model.MaxCountOnField == 0 || _field.GetAllMainItems<IItem>(ItemId).Count < _model.MaxCountOnField)
                   && (_itemsLeft > 0 || _model.IsInfinityCount)
                   && _destroyedTilesCount >= _model.Step;
        }

        /// <summary>
        /// Weighted pick over the chances; with no weight it falls back to Blue.
        /// </summary>
        private ItemColor GetRandomColor()
        {
            var roll = Match3Random.Range(0f, _model.Chances.Sum(c => c.Chance));
            foreach (var chance in _model.Chances)
            {
                if (chance.Chance > 0 && roll <= chance.Chance)
                    return chance.SubType.ToEnum<ItemColor>();
                roll -= chance.Chance;
            }

            return ItemColor.Blue;
        }

        private void OnItemHasBeenDestroyed(IItem item)
        {
            if (item.ItemId == ItemId.Tile)
                _destroyedTilesCount++;
        }
    }
}
