/*
 * Spawns owls on one cell on a move schedule, choosing each colour either by the configured
 * chances alone or by weights that favour colours falling behind their required amount. Initialize
 * copies every serialized colour entry into a runtime GenerationData. CreateOwl decrements its
 * Amount, which persists across calls, while Chance and Weight are reset from the serialized data
 * before each draw. TryToGenerate checks the start move, the spacing since _lastGenerationMove,
 * the owl task and the field cap, then records the move of the spawn. The target cell itself is
 * checked only by the public CanGenerate.
 */
using System.Collections.Generic;
using System.Linq;
using Game.Field;
using Game.Moves;
using Game.Task;
using UnityEngine;

namespace Game
{
    public class OwlNewSplitGenerator : BaseGenerator
    {
        /// <summary>
        /// Runtime copy of a serialized colour entry with an added Weight. Decrementing Amount here
        /// leaves the serialized data unchanged.
        /// </summary>
        public class GenerationData : OwlNewSplitGeneratorData.GenerationData
        {
            public int Weight;

            public GenerationData(OwlNewSplitGeneratorData.GenerationData serializedData)
               : base(serializedData.Color, serializedData.Amount, serializedData.Moves, serializedData.Chance)
            {
            }
        }

        public override GeneratorType GeneratorType { get { return global::Game.GeneratorType.OwlNewSplit; } }
        public ItemCoords Coords { get { return _data.Coords; } }

        private readonly IFieldModel _fieldModel;
        private readonly IMovesController _movesController;
        private readonly ITaskController _taskController;
        private readonly IItemsPool _itemsPool;

        private OwlNewSplitGeneratorData _data;

        /// <summary>
        /// int.MinValue lets the first spacing check pass at any move; with a positive Step the sum
        /// cannot overflow.
        /// </summary>
        private int _lastGenerationMove = int.MinValue;
        private List<GenerationData> _generationData = new List<GenerationData>();

        public OwlNewSplitGenerator(IFieldModel fieldModel, IMovesController movesController, ITaskController taskController,
                                    IItemsPool itemsPool)
        {
            _fieldModel = fieldModel;
            _movesController = movesController;
            _taskController = taskController;
            _itemsPool = itemsPool;
        }

        public override void Initialize(BaseGeneratorData data)
        {
            _data = data as OwlNewSplitGeneratorData;

            // Entries are added in the order of _data.Data, and ResetGenerationData relies on that
            // order to pair them by index.
            foreach (var generationData in _data.Data)
            {
                _generationData.Add(new GenerationData(generationData));
            }
        }

        public override BaseItem TryToGenerate(BaseGenerationSettings settings = null)
        {
            if(_movesController.UsedMoves < _data.StartStep)
            {
                return null;
            }

            // With Step 2 and the last owl at move 5, the next owl may come at move 7 or later.
            if(_movesController.UsedMoves < _lastGenerationMove + _data.Step)
            {
                return null;
            }

            // Returns null whenever IsInTask for the owl task type, given
            // StopGenerateIfTaskComplete, is false.
            var canGenerate = _taskController.IsInTask(TaskType.Owl, _data.StopGenerateIfTaskComplete);

            if(!canGenerate)
            {
                return null;
            }

            var ownlCount = GetOwlsCountOnField();

            // Only owls of Simple super type count toward MaxOnField.
            if (ownlCount >= _data.MaxOnField)
            {
                return null;
            }

            // settings must be an OwlNewSplitGenerationSettings. The null default leaves
            // concreteSettings null, and reading IsAnyColor then throws.
            var concreteSettings = settings as OwlNewSplitGenerationSettings;

            BaseItem item;

            if (concreteSettings.IsAnyColor)
            {
                item = GenerateAnyColor();
            }
            else
            {
                item = GenerateSpecificColor();
            }

            // Recorded only after a spawn, so refused attempts do not restart the spacing.
            _lastGenerationMove = _movesController.UsedMoves;

            return item;
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        public bool CanGenerate()
        {
            var cell = _fieldModel.GetCell(_data.Coords);

            if (cell.Item != null && !cell.IsUnderBlockers() && !cell.IsAnyHole())
            {
                if (cell.Item.ItemType == ItemType.Tile || cell.Item.ItemType == ItemType.Bomb)
                {
                    return true;
                }
            }

            return false;
        }

        private void CalculateWeightsForTargetCategory(List<GenerationData> targetGenerationsData)
        {
            // Weight is the number of spare spawn slots before a colour's move limit: floor((Moves
            // - UsedMoves) / Step - Amount). With Moves 20, UsedMoves 8, Step 2 and Amount 4 it is
            // 6 - 4 = 2. Amount 7 gives -1, meaning the colour is behind schedule, and a passed
            // limit gives a fixed -15.
            foreach (var generationData in targetGenerationsData)
            {
                if (_movesController.UsedMoves >= generationData.Moves)
                {
                    generationData.Weight = -15;
                }
                else
                {
                    generationData.Weight = Mathf.FloorToInt((float)(generationData.Moves - _movesController.UsedMoves) / _data.Step - generationData.Amount);
                }
            }
        }

        private BaseItem GenerateSpecificColor()
        {
            ResetGenerationData();

            // Colours still owed owls form the target category. Colours with Amount 0 or below,
            // including those spent below zero, form the other category.
            var targetCategory = _generationData.Where(data => data.Amount > 0).ToList();
            var noTargetCategory = _generationData.Where(data => data.Amount <= 0).ToList();

            CalculateWeightsForTargetCategory(targetCategory);

            var isNegativeWeightFound = targetCategory.Any(generationData => generationData.Weight < 0);

            // Colours behind schedule win outright. Their negative weights divided by a negative
            // sum give positive shares: weights -1 and -3 give 0.25 and 0.75, and an overdue -15
            // against -1 gives 15/16.
            if (isNegativeWeightFound)
            {
                var negativeWeights = targetCategory.Where(generationData => generationData.Weight < 0).ToList();
                var sum = GetSumOfWeights(negativeWeights);

                foreach (var negativeGenerationData in negativeWeights)
                {
                    negativeGenerationData.Chance = negativeGenerationData.Weight / (float)sum;
                }

                return CreateOwl(GetRandomizedColor(negativeWeights));
            }

            var isZeroWeightFound = targetCategory.Any(generationData => generationData.Weight == 0);

            // Otherwise, colours exactly on schedule are drawn with equal chance, for example 0.5
            // each when there are two.
            if (isZeroWeightFound)
            {
                var zeroWeights = targetCategory.Where(generationData => generationData.Weight == 0).ToList();

                foreach (var zeroGenerationData in zeroWeights)
                {
                    zeroGenerationData.Chance = 1f / zeroWeights.Count;
                }

                return CreateOwl(GetRandomizedColor(zeroWeights));
            }

            // With every target weight positive, each non-target colour gets the remaining spawn
            // steps as its weight. Target colours keep the serialized Chance set by
            // ResetGenerationData, while each non-target Chance becomes its share of the combined
            // weight sum.
            var nonTargetCategoryWeight = Mathf.FloorToInt(_movesController.RemainingMoves / _data.Step);

            var targetCategoryWeightsSum = GetSumOfWeights(targetCategory);

            noTargetCategory.ForEach(data => data.Weight = nonTargetCategoryWeight);

            var noTargetCategoryWeightsSum = GetSumOfWeights(noTargetCategory);

            foreach (var data in noTargetCategory)
            {
                // When the combined sum is 0 or less, non-target entries keep their serialized
                // Chance. With target weights 2 and 3 and two non-target weights of 5, each
                // non-target Chance is 5 / 15.
                if (targetCategoryWeightsSum + noTargetCategoryWeightsSum > 0)
                {
                    data.Chance = data.Weight / (float)(targetCategoryWeightsSum + noTargetCategoryWeightsSum);
                }
            }

            return CreateOwl(GetRandomizedColor(_generationData));
        }

        private int GetSumOfWeights(List<GenerationData> generationsData)
        {
            var sum = 0;

            foreach (var generationData in generationsData)
            {
                sum += generationData.Weight;
            }

            return sum;
        }

        private void ResetGenerationData()
        {
            // Pairs runtime and serialized entries by index, relying on Initialize having built
            // them in the same order. Amount is not reset, so spawned counts carry over between
            // calls.
            for (int i = 0; i < _generationData.Count; i++)
            {
                var serializedData = _data.Data[i];
                var concreteData = _generationData[i];

                concreteData.Chance = serializedData.Chance;
                concreteData.Weight = 0;
            }
        }

        private BaseItem GenerateAnyColor()
        {
            ResetGenerationData();
            // Draws only by the configured chances, ignoring amounts and move limits.
            return CreateOwl(GetRandomizedColor(_generationData));
        }

        private BaseItem CreateOwl(ItemColor color)
        {
            // The replaced item is checked against tasks while it is still in the cell, then
            // returned to the pool before the owl takes its place.
            var cell = _fieldModel.GetCell(Coords);
            _taskController.CheckTasksForItem(cell.Item);
            _itemsPool.ReleaseItem(cell.Item);

            var owlData = new OwlData(color);
            var item = _itemsPool.GetItem(ItemType.Owl, owlData, Coords, ItemInitializationType.AtRuntime);
            _fieldModel.AddAsItem(item, Coords);

            // A spawned colour reduces its remaining amount; Amount may go below zero. A colour
            // not in the list, such as the Blue fallback when Blue is absent, is not counted.
            var spawnedData = _generationData.FirstOrDefault(d => d.Color == color);
            if (spawnedData != null)
            {
                spawnedData.Amount--;
            }

            return item;
        }

        private int GetOwlsCountOnField()
        {
            var count = 0;

            foreach (var cell in _fieldModel.Cells)
            {
                if (cell.Item != null)
                {
                    if (cell.Item.ItemType == ItemType.Owl)
                    {
                        if (cell.Item.GetSuperableProperty().SuperType == SuperType.Simple)
                        {
                            count++;
                        }
                    }
                }
            }

            return count;
        }

        private ItemColor GetRandomizedColor(List<GenerationData> generationData)
        {
            var maxValue = 0f;
            foreach (var data in generationData)
            {
                maxValue += data.Chance;
            }

            // Cumulative draw: with chances 0.2, 0.5 and 0.3 and a value of 0.6, the running sums
            // 0.2 and 0.7 select the second colour. Zero-chance entries never raise the sum, so
            // they are never picked.
            var randomValue = GameRandom.Range(0f, maxValue);
            var chanceSum = 0f;

            foreach (var data in generationData)
            {
                chanceSum += data.Chance;

                if (chanceSum > randomValue)
                {
                    return data.Color;
                }
            }

            // Reached for an empty list, or when every chance is zero, since 0 > 0 fails.
            return ItemColor.Blue;
        }
    }

    /// <summary>
    /// Passed to TryToGenerate to choose between the chance-only draw (IsAnyColor true) and the
    /// weighted draw.
    /// </summary>
    public class OwlNewSplitGenerationSettings : BaseGenerationSettings
    {
        public bool IsAnyColor;

        public OwlNewSplitGenerationSettings(bool isAnyColor)
        {
            IsAnyColor = isAnyColor;
        }
    }
}
