using System.Collections.Generic;
using System.Linq;
using Match3.Fields;
using Match3.Models.Seasons.Levels.Generators.Cells.Classic.Chancable.Owls.V3;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using Match3.Random;
using Match3.Tasks.Signals;
using Models.Roots.Players.Scenes.Match3;
using Models.Roots.Players.Scenes.Match3.Moves;
using Scenes.Match3.Items;
using Scenes.Match3.Items.Components.Supers;
using Scenes.Match3.Items.Signals;
using Scenes.Match3.Tasks;

namespace Match3.Items.Generators.Generators.ChanceGenerators.Owls.V3
{
    using ISuperable = global::Match3.Items.Properties.ISuperable;
    using ItemColor = global::Scenes.Match3.Items.ItemColor;

    public class OwlsGeneratorV3Params
    {
        /// <summary>
        /// An owl task of any colour is on: the owl's colour follows the level's chances as they
        /// are.
        /// </summary>
        public readonly bool NeedGenerateAnySuperOwl;

        public OwlsGeneratorV3Params(bool needGenerateAnySuperOwl)
        {
            NeedGenerateAnySuperOwl = needGenerateAnySuperOwl;
        }
    }

    /// <summary>
    /// A cell that turns its tile (or bomb) into an owl: not before StartStep moves, then at most
    /// once every Step moves, while fewer than MaxOnField plain owls are on the field and, if the
    /// level says so, an owl task is still open. Without an any-colour task the owl takes a colour
    /// whose owls are still needed (Amount left, its Moves not passed), by the level's chances.
    /// </summary>
    public class OwlsGeneratorV3 : Generator
    {
        private readonly Field _field;
        private readonly MovesModel _movesModel;
        private readonly TasksModel _tasksModel;
        private readonly CheckTaskForItem _checkTaskForItem;
        private readonly ReleaseItem _releaseItem;

        private OwlsGeneratorsV3Model _model;
        private readonly List<OwlsGeneratorsV3Model.GenerationData> _amountsLeft = new List<OwlsGeneratorsV3Model.GenerationData>();
        private int _lastGenerationMove;

        public OwlsGeneratorV3(Field field, MovesModel movesModel, TasksModel tasksModel,
            CheckTaskForItem checkTaskForItem, ReleaseItem releaseItem)
        {
            _field = field;
            _movesModel = movesModel;
            _tasksModel = tasksModel;
            _checkTaskForItem = checkTaskForItem;
            _releaseItem = releaseItem;
        }

        public override GeneratorId GeneratorId => GeneratorId.OwlV3;

        /// <summary>
        /// The colours' amounts are copied, so counting them down leaves the level data as it was.
        /// </summary>
        public void Initialize(OwlsGeneratorsV3Model model)
        {
            _model = model;
            _lastGenerationMove = -model.Step;
            _amountsLeft.Clear();
            model.Data.ForEach(d => _amountsLeft.Add(new OwlsGeneratorsV3Model.GenerationData(d.Color, d.Amount, d.Moves, d.Chance)));
        }

        public bool CanGenerate()
        {
            if (_movesModel.UsedMoves < _model.StartStep || _movesModel.UsedMoves < _lastGenerationMove + _model.Step)
                return false;

            if (_model.StopGenerateIfTaskComplete && _tasksModel.IsInCurrentTasks(TaskId.Owl) &&
                _tasksModel.IsCurrentTaskComplete(TaskId.Owl))
                return false;

            var plainOwls = _field.GetAllMainItems<IItem>(ItemId.Owl)
                .Count(owl => !(owl is ISuperable) || ((ISuperable) owl).SuperId == SuperId.Simple);
            if (plainOwls >= _model.MaxOnField)
                return false;

            var cell = _field.GetCell(_model.Coords);
            return cell.Item != null && !cell.IsUnderBlockers() &&
                   (cell.Item.ItemId == ItemId.Tile || cell.Item.ItemId == ItemId.Bomb);
        }

        public IItem TryToGenerate(OwlsGeneratorV3Params generatorParams)
        {
            if (!CanGenerate())
                return null;

            var color = ChooseColor(generatorParams.NeedGenerateAnySuperOwl);
            var needed = _amountsLeft.FirstOrDefault(d => d.Color == color);
            if (needed != null)
                needed.Amount--;
            _lastGenerationMove = _movesModel.UsedMoves;

            var cell = _field.GetCell(_model.Coords);
            _checkTaskForItem.Fire(cell.Item);
            _releaseItem.Fire(cell.Item);

            var item = _field.CreateItem(ItemId.Owl).PutInCellAsMain(_model.Coords);
            item.Setup(new ItemModel(ItemId.Owl, new ItemModel.Param(color)), CreatingMoment.Playing, _model.Coords);
            return item;
        }

        private ItemColor ChooseColor(bool anyColor)
        {
            var candidates = anyColor
                ? _model.Data
                : _amountsLeft.Where(d => d.Amount > 0 && _movesModel.UsedMoves < d.Moves).ToList();
            if (candidates.All(d => d.Chance <= 0))
                candidates = _model.Data;

            var roll = Match3Random.Range(0f, candidates.Sum(d => d.Chance));
            foreach (var data in candidates.Where(d => d.Chance > 0))
            {
                if (roll <= data.Chance)
                    return data.Color;
                roll -= data.Chance;
            }

            return candidates.Count > 0 ? candidates[0].Color : ItemColor.Blue;
        }
    }
}
