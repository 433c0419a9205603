/*
 * Decides on each call whether to add owls, where and in which colors. Generate checks the start
 * step, the spacing, the task and the cap. It then tops the field up to MaxOnField by picking
 * random, distinct OwlNewGenerator cells that can generate. Each owl's color comes either from the
 * configured factors or from weights based on how many owls of each color are still due and how
 * many moves remain. Per-color amounts live in _generationData and drop as owls are created, so
 * they carry over between calls; weights and chances are recomputed every time.
 */
using ColoredLevelTarget = LevelTarget;
using System;
using System.Collections.Generic;
using System.Linq;
using Game;
using Game.Field;
using Game.Moves;
using Game.Task;
using UnityEngine;

namespace Game
{
    public class OwlNewGeneratorBase : BaseGeneratorBase
    {
        public override GeneratorType GeneratorType
        {
            get { return GeneratorType.OwlNew; }
        }

        private readonly IFieldModel _fieldModel;
        private readonly IMovesController _movesController;
        private readonly ITaskController _taskController;
        private readonly IItemsPool _itemsPool;

        private OwlNewGeneratorBaseData _data;

        /// <summary>
        /// Starting at Int32.MinValue lets the spacing check pass on the first generation for any
        /// non-negative Step.
        /// </summary>
        private int _lastGenerationMove = Int32.MinValue;
        /// <summary>
        /// Working copies of the configured per-color data, kept in the same order as _data.Data.
        /// </summary>
        private List<GenerationData> _generationData = new List<GenerationData>();

        public OwlNewGeneratorBase(IFieldModel fieldModel, IMovesController movesController, ITaskController taskController,
            IItemsPool itemsPool)
        {
            _fieldModel = fieldModel;
            _movesController = movesController;
            _taskController = taskController;
            _itemsPool = itemsPool;
        }

        /// <summary>
        /// Expects an OwlNewGeneratorBaseData; each entry is copied into a new object, so later
        /// Amount changes leave the configured data as it was.
        /// </summary>
        public override void Initialize(BaseGeneratorBaseData data)
        {
            _data = data as OwlNewGeneratorBaseData;
            foreach (OwlNewGeneratorBaseData.GenerationData dataGenerationData in _data.Data)
            {
                _generationData.Add(new GenerationData(dataGenerationData));
            }
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        public override bool Generate()
        {
            if (_movesController.UsedMoves < _data.StartStep)
            {
                return false;
            }

            // With Step 2 and a generation at move 4, the next one can come at move 6.
            if (_movesController.UsedMoves < _lastGenerationMove + _data.Step)
            {
                return false;
            }

            // Generation stops here when the task controller reports no owl task under the given
            // stop flag.
            bool isInTask = _taskController.IsInTask(TaskType.Owl, _data.StopGenerateIfTaskComplete);
            if (!isInTask)
            {
                return false;
            }

            // Only simple owls count toward the cap, so with MaxOnField 3 and one such owl on the
            // field, up to two are added.
            int owlsCountOnField = GetOwlsCountOnField();
            if (owlsCountOnField >= _data.MaxOnField)
            {
                return false;
            }

            int owlsToGenerate = _data.MaxOnField - owlsCountOnField;

            List<OwlNewGenerator> allGenerators = _fieldModel.GetAllGenerators<OwlNewGenerator>(GeneratorType.OwlNew);
            List<OwlNewGenerator> availableGenerators = allGenerators.Where(generator => generator.CanGenerate()).ToList();
            if (availableGenerators.Count == 0)
            {
                return false;
            }

            List<OwlNewGenerator> generators = new List<OwlNewGenerator>();
            // Generators are drawn at random without repeats until the missing count is covered or
            // none remain.
            for (; owlsToGenerate > 0 && availableGenerators.Count > 0; owlsToGenerate--)
            {
                OwlNewGenerator owlNewGenerator = availableGenerators[GameRandom.Range(0, availableGenerators.Count)];
                availableGenerators.Remove(owlNewGenerator);
                generators.Add(owlNewGenerator);
            }

            List<ColoredLevelTarget> colorTargetsList = _taskController.GetCurrentTargetsOfType<ColoredLevelTarget>(TaskType.Owl);
            // If any owl target has the color ItemColor.None, every owl is colored from the
            // configured factors alone; otherwise each owl is colored by the weights.
            bool hasAnyColorTarget = colorTargetsList.Any(target => target.Color == ItemColor.None);
            if (hasAnyColorTarget)
            {
                GenerateAnyColor(generators);
            }
            else
            {
                foreach (OwlNewGenerator owlNewGenerator in generators)
                {
                    GenerateSpecificColor(owlNewGenerator);
                }
            }

            // Recorded only after a successful generation; the spacing check measures from this
            // move.
            _lastGenerationMove = _movesController.UsedMoves;
            return true;
        }

        /// <summary>
        /// A color at or past its move count gets -15. Otherwise its weight is the remaining spawn
        /// steps minus the owls still due: Moves 20, UsedMoves 10, Step 2 and Amount 3 give floor(5
        /// - 3) = 2, while Amount 6 gives -1.
        /// </summary>
        private void CalculateWeightsForTargetCategory(List<GenerationData> targetGenerationsData)
        {
            foreach (var generationData in targetGenerationsData)
            {
                if (_movesController.UsedMoves >= generationData.Moves)
                {
                    generationData.Weight = -15;
                }
                else
                {
                    generationData.Weight = (int) Mathf.FloorToInt(((float) (generationData.Moves - _movesController.UsedMoves)
                                                                      / (float) _data.Step) - generationData.Amount);
                }
            }
        }

        /// <summary>
        /// Colors one owl in three tiers: due colors with a negative weight come first, then due
        /// colors with weight zero, and only then a draw over every color.
        /// </summary>
        private void GenerateSpecificColor(OwlNewGenerator generator)
        {
            ResetGenerationData();
            // A color is a target while its Amount is above zero.
            List<GenerationData> targetGenerationsData = _generationData
                .Where(data => data.Amount > 0)
                .ToList();
            List<GenerationData> nonTargetGenerationsData = _generationData
                .Where(data => data.Amount <= 0)
                .ToList();

            CalculateWeightsForTargetCategory(targetGenerationsData);

            bool targetGenerationDataHaveNegativeWeights =
                targetGenerationsData.Any(generationData => generationData.Weight < 0);
            if (targetGenerationDataHaveNegativeWeights)
            {
                List<GenerationData> negativeWeightedGenerationsData = targetGenerationsData
                    .Where(generationData => generationData.Weight < 0).ToList();
                // Both the weights and their sum are negative, so the ratios are positive: weights
                // -15 and -5 give chances 0.75 and 0.25.
                int sumOfNegativeWeights = GetSumOfWeights(negativeWeightedGenerationsData);
                foreach (GenerationData generationData in negativeWeightedGenerationsData)
                {
                    generationData.Chance = generationData.Weight / (float) sumOfNegativeWeights;
                }

                CreateOwl(generator, GetRandomizedColor(negativeWeightedGenerationsData));
            }
            else
            {
                bool targetGenerationHaveZeroWeight = targetGenerationsData
                    .Any(generationData => generationData.Weight == 0);
                if (targetGenerationHaveZeroWeight)
                {
                    List<GenerationData> zeroWeightedGenerationsData = targetGenerationsData
                        .Where(generationData => generationData.Weight == 0).ToList();
                    foreach (GenerationData generationData in zeroWeightedGenerationsData)
                    {
                        // Zero-weight colors share the draw equally; three of them get one third
                        // each.
                        generationData.Chance = 1f / zeroWeightedGenerationsData.Count;
                    }

                    CreateOwl(generator, GetRandomizedColor(zeroWeightedGenerationsData));
                }
                else
                {
                    // This is integer division: 9 remaining moves with Step 2 gives each
                    // non-target color a weight of 4.
                    int nonTargetCategoryWeight = _movesController.RemainingMoves / _data.Step;

                    int positiveWeight = GetSumOfWeights(targetGenerationsData);

                    nonTargetGenerationsData.ForEach(data =>
                    {
                        data.Weight = nonTargetCategoryWeight;
                        return;
                    });
                    int negativeWeights = GetSumOfWeights(nonTargetGenerationsData);

                    // Each non-target color's chance is its weight over the sum of all weights,
                    // while target colors keep the configured chance restored by the reset. If
                    // that sum is not positive, the configured chances stay. With no target
                    // colors, each non-target color gets an equal share.
                    foreach (GenerationData generationData in nonTargetGenerationsData)
                    {
                        if (positiveWeight + negativeWeights > 0)
                        {
                            generationData.Chance = generationData.Weight / (float) (positiveWeight + negativeWeights);
                        }
                    }

                    CreateOwl(generator, GetRandomizedColor(_generationData));
                }
            }
        }

        /// <summary>
        /// Adds up the Weight of each entry; an empty list gives 0.
        /// </summary>
        private int GetSumOfWeights(List<GenerationData> generationsData)
        {
            int weight = 0;
            foreach (GenerationData generationData in generationsData)
            {
                weight += generationData.Weight;
            }

            return weight;
        }

        /// <summary>
        /// Restores each Chance to its configured factor and clears Weight, matching entries by
        /// index, which relies on _generationData lining up with _data.Data; Amount is not reset.
        /// </summary>
        private void ResetGenerationData()
        {
            for (int i = 0; i < _generationData.Count; i++)
            {
                OwlNewGeneratorBaseData.GenerationData baseData = _data.Data[i];
                GenerationData generationData = _generationData[i];
                generationData.Chance = baseData.Chance;
                generationData.Weight = 0;
            }
        }

        /// <summary>
        /// Every owl in this round is drawn from the configured factors over all colors.
        /// </summary>
        private void GenerateAnyColor(List<OwlNewGenerator> generators)
        {
            ResetGenerationData();
            foreach (OwlNewGenerator owlNewGenerator in generators)
            {
                CreateOwl(owlNewGenerator, GetRandomizedColor(_generationData));
            }
        }

        /// <summary>
        /// The current item is reported to the tasks and returned to the pool before the owl takes
        /// its cell. The picked color's Amount then drops by one and can go below zero.
        /// </summary>
        private void CreateOwl(OwlNewGenerator generator, ItemColor color)
        {
            Cell cell = _fieldModel.GetCell(generator.Coords);
            _taskController.CheckTasksForItem(cell.Item);
            _itemsPool.ReleaseItem(cell.Item);
            OwlData owlData = new OwlData(color);
            var owl = _itemsPool.GetItem(ItemType.Owl, owlData, generator.Coords, ItemInitializationType.AtRuntime);
            _fieldModel.AddAsItem(owl, generator.Coords);
            GenerationData pickedData = _generationData.FirstOrDefault(d => d.Color == color);
            if (pickedData != null)
            {
                pickedData.Amount--;
            }
        }

        private int GetOwlsCountOnField()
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
                    if (cell.Item != null && cell.Item.ItemType == ItemType.Owl
                                          && cell.Item.GetSuperableProperty().SuperType == SuperType.Simple)
                    {
                        count++;
                    }
                }
            }

            return count;
        }

        /// <summary>
        /// Roulette draw: a random value up to the total chance selects the first entry whose
        /// running sum exceeds it. With chances 1 and 3, the running sums are 1 and 4, so a value
        /// of 2.5 picks the second color.
        /// </summary>
        private ItemColor GetRandomizedColor(List<GenerationData> generationData)
        {
            float range = 0f;
            foreach (var data in generationData)
            {
                range += data.Chance;
            }

            float randomValue = GameRandom.Range(0f, range);
            float storedValue = 0f;
            foreach (var data in generationData)
            {
                storedValue += data.Chance;
                if (storedValue > randomValue)
                {
                    return data.Color;
                }
            }

            // Reached when no running sum exceeds the random value, as with an empty list or with
            // all chances at zero.
            return ItemColor.Blue;
        }

        /// <summary>
        /// Adds a Weight, recomputed on each call, to the configured color, amount, move count and
        /// chance.
        /// </summary>
        public class GenerationData : OwlNewGeneratorBaseData.GenerationData
        {
            public int Weight;

            public GenerationData(OwlNewGeneratorBaseData.GenerationData serializedData) :
                base(serializedData.Color, serializedData.Amount, serializedData.Moves, serializedData.Chance)
            {
            }
        }
    }
}
