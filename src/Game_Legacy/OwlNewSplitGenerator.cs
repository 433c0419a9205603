/*
 * Replaces a Tile or Bomb at a fixed cell with an Owl and picks the color so that each color's
 * target amount is spread over its move deadline. Spawns are gated by a starting move, a spacing
 * of Step moves, task state and a cap on simple Owls on the field. Each model entry is copied into
 * a runtime GenerationData whose Amount is lowered as Owls of its color appear. Before each pick,
 * Chance is reset from the model and Weight to zero. Entries with Amount above zero form the
 * target group, and the rest are non-target.
 */
using System.Collections.Generic;
using System.Linq;
using Game_Legacy.GameField;
using Game_Legacy.Moves;
using Game_Legacy.Tasks;
using Match3.Models.Seasons.Levels.Generators.Cells;
using Match3.Models.Seasons.Levels.Generators.Cells.Classic.Chancable.Owls.V3;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using Match3.Random;
using Missions.Parser.Match3;
using Scenes.Match3.Items;
using Scenes.Match3.Items.Components.Supers;
using Scenes.Match3.Tasks;
using ItemColor = Scenes.Match3.Items.ItemColor;
using ItemId = Scenes.Match3.Items.ItemId;

namespace Game_Legacy
{
    public class OwlNewSplitGenerator : BaseGenerator
    {
        private readonly IField _field;
        private readonly IMovesController _movesController;
        private readonly ITasksManager _tasksManager;
        private readonly IItemsPool _itemsPool;
        
        private OwlsGeneratorsV3Model _model;

        /// <summary>
        /// The move of the last generation. It starts at int.MinValue so that, with an ordinary
        /// Step, the spacing check lets the first generation through.
        /// </summary>
        private int _lastGenerationMove = int.MinValue;
        /// <summary>
        /// Runtime copies of the model entries, in the same order as _model.Data, which
        /// ResetGenerationData depends on.
        /// </summary>
        private List<GenerationData> _generationData = new List<GenerationData>();

        public OwlNewSplitGenerator(IField field, IMovesController movesController, ITasksManager tasksManager, IItemsPool itemsPool)
        {
            _field = field;
            _movesController = movesController;
            _tasksManager = tasksManager;
            _itemsPool = itemsPool;
        }

        public override GeneratorType GeneratorType => GeneratorType.OwlNewSplit;
        public Coords Coords => _model.Coords;
        
        public override void Initialize(GeneratorModel data)
        {
            _model = data as OwlsGeneratorsV3Model;

            foreach (var generationData in _model.Data)
            {
                _generationData.Add(new GenerationData(generationData));
            }
        }

        /// <summary>
        /// The settings must be an OwlNewSplitGenerationSettings. CanGenerate is not called here.
        /// </summary>
        public override BaseItem TryToGenerate(BaseGenerationSettings settings = null)
        {
            if (_movesController.UsedMoves < _model.StartStep)
                return null;
            
            // For example, with Step 3 and a last generation at move 5, nothing is made before
            // move 8.
            if (_movesController.UsedMoves < _lastGenerationMove + _model.Step)
                return null;

            // Generation goes on only when IsInTask returns true for Owl tasks and the
            // stop-if-complete flag.
            var isInTask = _tasksManager.IsInTask(TaskId.Owl, _model.StopGenerateIfTaskComplete);
            if (!isInTask)
                return null;

            var owlsCotVuCount = GetOwlsCountOnField();
            if (owlsCotVuCount >= _model.MaxOnField)
                return null;

            var newItemSettings = settings as OwlNewSplitGenerationSettings;

            BaseItem newItem;
            if (newItemSettings.IsAnyColor)
            {
                newItem = GenerateAnyColor();
            }
            else
            {
                newItem = GenerateSpecificColor();
            }
            
            // The move is recorded after the owl is created, and it is the base for the next
            // spacing check.
            _lastGenerationMove = _movesController.UsedMoves;
            
            return newItem;
        }

        /// <summary>
        /// True only for a non-hole cell, not under blockers, whose item is a Tile or a Bomb.
        /// </summary>
        public bool CanGenerate()
        {
            var cell = _field.GetCell(_model.Coords);
            if (cell.Item != null && !cell.IsUnderBlockers() && !cell.IsAnyHole())
            {
                if (cell.Item.ItemId == ItemId.Tile || cell.Item.ItemId == ItemId.Bomb)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Overdue entries get -15. Otherwise the weight is floor(movesLeft/Step − Amount). For
        /// example, deadline 20, used moves 10, Step 3 and Amount 2 give floor(3.33 − 2) = 1.
        /// Deadline 12 gives floor(0.67 − 2) = −2, meaning there are too few spawns left to meet
        /// the amount.
        /// </summary>
        private void CalculateWeightsForTargetCategory(List<GenerationData> targetGenerationsData)
        {
            foreach (var data in targetGenerationsData)
            {
                if (_movesController.UsedMoves >= data.Moves)
                {
                    data.Weight = -15;
                }
                else
                {
                    data.Weight = UnityEngine.Mathf.FloorToInt((data.Moves - _movesController.UsedMoves) / (float)_model.Step - data.Amount);
                }
            }
        }

        private BaseItem GenerateSpecificColor()
        {
            ResetGenerationData();
            
            var targetGenerationsData = _generationData.Where(data => data.Amount > 0).ToList();
            var nonTargetGenerationsData = _generationData.Where(data => data.Amount <= 0).ToList();
            
            CalculateWeightsForTargetCategory(targetGenerationsData);

            // Negative weights come first. Dividing each by their negative sum gives positive
            // chances; weights −2 and −15 give 2/17 and 15/17.
            var isAnyNegative = targetGenerationsData.Any(generationData => generationData.Weight < 0);

            if (isAnyNegative)
            {
                var generationsWithNegativeWeight = targetGenerationsData
                    .Where(generationData => generationData.Weight < 0)
                    .ToList();
                var sumOfWeights = GetSumOfWeights(generationsWithNegativeWeight);
                
                foreach (var generationData in generationsWithNegativeWeight)
                {
                    generationData.Chance = generationData.Weight / (float) sumOfWeights;
                }

                var generationColor = GetRandomizedColor(generationsWithNegativeWeight);
                return CreateOwl(generationColor);
            }
            
            // Next, entries with weight zero share an equal chance; with three of them, each gets
            // 1/3.
            var isAnyNotNull = targetGenerationsData.Any(generationData => generationData.Weight == 0);
            
            if (isAnyNotNull)
            {
                var generationsWithWeightZero = targetGenerationsData
                    .Where(generationData => generationData.Weight == 0)
                    .ToList();

                foreach (var generationData in generationsWithWeightZero)
                {
                    generationData.Chance = 1f / generationsWithWeightZero.Count;
                }
                
                var generationColor = GetRandomizedColor(generationsWithWeightZero);
                return CreateOwl(generationColor);
            }

            // Integer division: 10 remaining moves with Step 3 gives each non-target entry a
            // weight of 3.
            var nonTargetCategoryWeight = _movesController.RemainingMoves / _model.Step;

            var sumOfTargetCategoryWeights = GetSumOfWeights(targetGenerationsData);
            
            nonTargetGenerationsData.ForEach(data => data.Weight = nonTargetCategoryWeight);
            var sumOfNonTargetCategoryWeights = GetSumOfWeights(nonTargetGenerationsData);
            
            // Only non-target entries get a new chance, and only when the total weight is
            // positive. Target entries keep the chance reset from the model.
            foreach (var generationData in nonTargetGenerationsData)
            {
                if (sumOfTargetCategoryWeights + sumOfNonTargetCategoryWeights > 0)
                    generationData.Chance = generationData.Weight / (float) (sumOfTargetCategoryWeights + sumOfNonTargetCategoryWeights);
            }

            // The draw runs over every entry, both target and non-target.
            var randomGenerationColor = GetRandomizedColor(_generationData);
            return CreateOwl(randomGenerationColor);
        }

        private int GetSumOfWeights(List<GenerationData> generationsData)
        {
            int sumOfWeights = 0;

            foreach (var data in generationsData)
            {
                sumOfWeights += data.Weight;
            }

            return sumOfWeights;
        } 

        /// <summary>
        /// Pairs each runtime entry with the model entry at the same index.
        /// </summary>
        private void ResetGenerationData()
        {
            for (int i = 0; i < _generationData.Count; i++)
            {
                var serializedData = _model.Data[i];
                var generationData = _generationData[i];

                generationData.Chance = serializedData.Chance;
                generationData.Weight = 0;
            }
        }

        private BaseItem GenerateAnyColor()
        {
            ResetGenerationData();
            var randomGenerationColor = GetRandomizedColor(_generationData);
            return CreateOwl(randomGenerationColor);
        }

        /// <summary>
        /// The first entry of the chosen color has its Amount lowered, so it can move from the
        /// target group to the non-target group on later calls.
        /// </summary>
        private BaseItem CreateOwl(ItemColor color)
        {
            var cell = _field.GetCell(Coords);

            cell.Item.TryToCompleteTask();

            _itemsPool.ReleaseItem(cell.Item);

            var model = new ItemModel(ItemId.Owl, new ItemModel.Param(color));
            var newItem = _itemsPool.GetItem(ItemId.Owl, model, Coords, ItemInitializationType.AtRuntime);
            _field.AddAsItem(newItem, Coords);

            var generatedData = _generationData.FirstOrDefault(d => d.Color == color);
            if (generatedData != null)
                generatedData.Amount--;

            return newItem;
        }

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
                    if (cell.Item != null && cell.Item.ItemId == ItemId.Owl &&
                        cell.Item.GetSuperableProperty().SuperId == SuperId.Simple &&
                        !cell.Blockers.ContainsKey(ItemId.Chest) && !cell.Blockers.ContainsKey(ItemId.Totem))
                        owlsCount++;
                }
            }

            return owlsCount;
        }

        /// <summary>
        /// Same cumulative walk as the other generators, but with a strict comparison. Blue is
        /// returned when no running sum goes past the draw.
        /// </summary>
        private ItemColor GetRandomizedColor(List<GenerationData> generationData)
        {
            float maxChance = 0f;
            foreach (var data in generationData)
            {
                maxChance += data.Chance;
            }

            var random = Match3Random.Range(0, maxChance);
            float chance = 0f;

            foreach (var data in generationData)
            {
                chance += data.Chance;
                if (chance > random)
                {
                    return data.Color;
                }
            }

            return ItemColor.Blue;
        }

        /// <summary>
        /// Adds a mutable Weight to a copy of a serialized entry's color, amount, moves and chance.
        /// </summary>
        public class GenerationData : OwlsGeneratorsV3Model.GenerationData
        {
            public int Weight;

            public GenerationData(OwlsGeneratorsV3Model.GenerationData serializedData)
                : base(serializedData.Color, serializedData.Amount, serializedData.Moves, serializedData.Chance)
            {
            }
        }
    }

    public class OwlNewSplitGenerationSettings : BaseGenerationSettings
    {
        public bool IsAnyColor;
        public OwlNewSplitGenerationSettings(bool isAnyColor)
        {
            IsAnyColor = isAnyColor;
        }
    }
}
