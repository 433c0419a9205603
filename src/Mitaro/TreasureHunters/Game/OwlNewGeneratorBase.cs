/*
 * Coordinates all owl generator cells on the field and decides how many owls to spawn and in which
 * colors. Generate checks used moves, the owl task and the owls already on the field, then picks
 * distinct random generator cells to fill up to the limit. Colors come from the configured chances
 * when an owl target accepts any color. Otherwise they come from weights that favour colors
 * falling behind their move deadline. Each spawned owl lowers its color's remaining amount, which
 * persists across calls.
 */
namespace Mitaro.TreasureHunters.Game
{
    using System.Collections.Generic;
    using System.Linq;
    using Field;
    using Moves;
    using Task;
    using UnityEngine;

    public class OwlNewGeneratorBase : BaseGeneratorBase
    {
        public override GeneratorType GeneratorType => GeneratorType.OwlNew;

        private readonly IFieldModel _fieldModel;
        private readonly IMovesController _movesController;
        private readonly ITaskController _taskController;
        private readonly IItemsPool _itemsPool;

        private OwlNewGeneratorBaseData _data;
        /// <summary>
        /// Starts at int.MinValue so the step gate cannot block the first generation when Step is
        /// positive.
        /// </summary>
        private int _lastGenerationMove = int.MinValue;
        /// <summary>
        /// Working copies of the configured per-color data, kept in the same order, each carrying a
        /// weight and a running amount.
        /// </summary>
        private readonly List<GenerationData> _generationData = new List<GenerationData>();

        public OwlNewGeneratorBase(IFieldModel fieldModel, IMovesController movesController, ITaskController taskController, IItemsPool itemsPool)
        {
            this._fieldModel = fieldModel;
            this._movesController = movesController;
            this._taskController = taskController;
            this._itemsPool = itemsPool;
        }

        public override void Initialize(BaseGeneratorBaseData data)
        {
            this._data = data as OwlNewGeneratorBaseData;

            foreach (var generationData in this._data.Data)
            {
                this._generationData.Add(new GenerationData(generationData));
            }
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        /// <summary>
        /// Returns true only when at least one owl was spawned; every failed gate returns false and
        /// leaves the last generation move untouched.
        /// </summary>
        public override bool Generate()
        {
            if (this._movesController.UsedMoves < this._data.StartStep)
            {
                return false;
            }

            // With Step 2 and the last owls placed at move 5, the next attempt can succeed at move
            // 7.
            if (this._movesController.UsedMoves < this._lastGenerationMove + this._data.Step)
            {
                return false;
            }

            var isInTask = this._taskController.IsInTask(TaskType.Owl, this._data.StopGenerateIfTaskComplete);

            if (!isInTask)
            {
                return false;
            }

            var owlsCountOnField = this.GetOwlsCountOnField();

            if (owlsCountOnField >= this._data.MaxOnField)
            {
                return false;
            }

            // With MaxOnField 3 and one owl present, up to two cells are chosen.
            var countToGenerate = this._data.MaxOnField - owlsCountOnField;

            var generators = this._fieldModel.GetAllGenerators<OwlNewGenerator>(GeneratorType.OwlNew);
            
            var validGenerators = generators
                .Where(generator => generator.CanGenerate()).ToList();

            if (validGenerators.Count == 0)
            {
                return false;
            }

            var shouldGenerateGenerators = new List<OwlNewGenerator>();
            
            // Each chosen generator is removed from the candidates, so no cell is picked twice,
            // and the loop stops early when candidates run out.
            for (;countToGenerate > 0 && validGenerators.Count > 0; countToGenerate--)
            {
                var gen = validGenerators[GameRandom.Range(0, validGenerators.Count)];
                validGenerators.Remove(gen);
                shouldGenerateGenerators.Add(gen);
            }

            var owlLevelTargetsData = this._taskController.GetCurrentTargetsOfType<ColoredLevelTarget>(TaskType.Owl);
            
            // A target with color None means any color counts, so the configured chances are used
            // unchanged.
            var isGenerateAnyColor = owlLevelTargetsData.Any(target => target.Color == ItemColor.None);

            if (isGenerateAnyColor)
            {
                this.GenerateAnyColor(shouldGenerateGenerators);
            }
            else
            {
                foreach (var owlNewGenerator in shouldGenerateGenerators)
                {
                    this.GenerateSpecificColor(owlNewGenerator);
                }
            }

            this._lastGenerationMove = this._movesController.UsedMoves;
            
            return true;
        }

        /// <summary>
        /// Weight is the number of spawn opportunities left before the color's deadline minus the
        /// owls still owed; zero or negative means the color is on or behind schedule.
        /// </summary>
        private void CalculateWeightsForTargetCategory(List<GenerationData> targetGenerationsData)
        {
            foreach (var generationData in targetGenerationsData)
            {
                // Colors whose deadline has passed get a fixed weight of -15.
                if (this._movesController.UsedMoves >= generationData.Moves)
                {
                    generationData.Weight = -15;
                    continue;
                }

                // For Moves 20, 10 used moves, Step 2 and Amount 3, the weight is floor(5 - 3) =
                // 2; with Amount 7 it is -2.
                generationData.Weight = Mathf.FloorToInt(((float)(generationData.Moves - this._movesController.UsedMoves)/this._data.Step) - generationData.Amount);
            }
        }

        /// <summary>
        /// Picks one color for one cell in three tiers: colors behind schedule first, then colors
        /// exactly on schedule, and otherwise a mix of configured and move-based chances across all
        /// colors. Targets are colors with amount left; the rest are non-targets.
        /// </summary>
        private void GenerateSpecificColor(OwlNewGenerator generator)
        {
            this.ResetGenerationData();
            
            var targetGenerationsData = this._generationData.Where(data => data.Amount > 0 ).ToList();
            var nonTargetGenerationsData = this._generationData.Where(data => data.Amount <= 0).ToList();
            
            this.CalculateWeightsForTargetCategory(targetGenerationsData);

            var shouldGenerateUnderTenAvailable = targetGenerationsData.Any(generationData => generationData.Weight < 0);
            
            if (shouldGenerateUnderTenAvailable)
            {
                var availableGenerationData = targetGenerationsData.Where(generationData => generationData.Weight < 0).ToList();
                
                var sumOfWeights = this.GetSumOfWeights(availableGenerationData);

                foreach (var generationData in availableGenerationData)
                {
                    // All weights here are negative, so each ratio is positive; weights -2 and -15
                    // give chances 2/17 and 15/17, favouring the larger deficit.
                    generationData.Chance = (float)generationData.Weight / (float)sumOfWeights;
                }
            
                this.CreateOwl(generator, this.GetRandomizedColor(availableGenerationData));
                return;
            }

            var shouldGenerateTenAvailable = targetGenerationsData.Any(generationData => generationData.Weight == 0);
            
            if (shouldGenerateTenAvailable)
            {
                var availableGenerationData = targetGenerationsData.Where(generationData => generationData.Weight == 0).ToList();

                foreach (var generationData in availableGenerationData)
                {
                    // Colors exactly on schedule share the draw evenly.
                    generationData.Chance = 1 / (float)availableGenerationData.Count;
                }
                
                this.CreateOwl(generator, this.GetRandomizedColor(availableGenerationData));
                return;
            }
            
            // This is integer division: 9 remaining moves with Step 2 gives each non-target color
            // a weight of 4.
            var nonTargetCategoryWeight =  this._movesController.RemainingMoves / this._data.Step;
            
            // This sum covers the target colors and is taken before the non-target weights are
            // set; every target weight is positive in this tier.
            var sumOfNonTargetWeights = this.GetSumOfWeights(targetGenerationsData);

            nonTargetGenerationsData.ForEach(data => data.Weight = nonTargetCategoryWeight);
            
            var sumOfTargetWeights = this.GetSumOfWeights(nonTargetGenerationsData);
            
            foreach (var generationData in nonTargetGenerationsData)
            {
                // Only non-target chances are rescaled. Target colors keep the configured chance
                // restored by the reset, and when the combined sum is not positive the non-target
                // chances stay as configured.
                if (sumOfNonTargetWeights + sumOfTargetWeights > 0)
                {
                    generationData.Chance = (float)generationData.Weight / (float)(sumOfNonTargetWeights + sumOfTargetWeights);
                }
            }
            
            this.CreateOwl(generator, this.GetRandomizedColor(this._generationData));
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

        /// <summary>
        /// Pairs entries by index with the configured list, restoring each chance and clearing the
        /// weight; amounts are not restored, so spawned owls keep counting against their color.
        /// </summary>
        private void ResetGenerationData()
        {
            for (var i = 0; i < this._generationData.Count; i++)
            {
                var serializedData = this._data.Data[i];
                var generationData = this._generationData[i];
                generationData.Chance = serializedData.Chance;
                generationData.Weight = 0;
            }
        }

        /// <summary>
        /// Every chosen cell draws from the configured chances, with no weighting.
        /// </summary>
        private void GenerateAnyColor(List<OwlNewGenerator> generators)
        {
            this.ResetGenerationData();

            foreach (var generator in generators)
            {
                this.CreateOwl(generator, GetRandomizedColor(this._generationData));
            }
        }

        /// <summary>
        /// The item on the cell is checked against the tasks and returned to the pool before the
        /// owl takes its place.
        /// </summary>
        private void CreateOwl(OwlNewGenerator generator, ItemColor color)
        {
            var cell = this._fieldModel.GetCell(generator.Coords);
            this._taskController.CheckTasksForItem(cell.Item);
            this._itemsPool.ReleaseItem(cell.Item);
        
            var data = new OwlData(color);
            var owl = this._itemsPool.GetItem(ItemType.Owl, data, generator.Coords, ItemInitializationType.AtRuntime);
            this._fieldModel.AddAsItem(owl, generator.Coords);

            // Lowering the amount raises this color's later weight and moves it away from the
            // urgent tiers.
            var generationData = this._generationData.FirstOrDefault(d => d.Color == color);

            if (generationData != null)
            {
                generationData.Amount--;
            }
        }

        private int GetOwlsCountOnField()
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
                
                    var item = cell.Item;

                    // Only owls with the Normal super type count toward the on-field limit.
                    var isActiveOwl = item.ItemType == ItemType.Owl &&
                                      item.GetSuperableProperty().SuperType == ItemSuperType.Normal;
                    
                    if ( isActiveOwl )
                    {
                        count++;
                        continue;
                    }
                }
            }

            return count;
        }

        /// <summary>
        /// Roulette pick over the chances in list order; with chances 0.2, 0.5 and 0.3, a draw of
        /// 0.6 passes 0.2 and stops at 0.7, giving the second color.
        /// </summary>
        private ItemColor GetRandomizedColor(List<GenerationData> generationData)
        {
            var maxAvailableIndex = 0f;
                
            foreach (var chanceData in generationData)
            {
                maxAvailableIndex += chanceData.Chance;
            }
                    
            var randomIndex = GameRandom.Range(0f, maxAvailableIndex);
                    
            var currentAvailableChance = 0f;
                    
            foreach (var chanceData in generationData)
            {
                currentAvailableChance += chanceData.Chance;

                if (currentAvailableChance > randomIndex)
                {
                    return chanceData.Color;
                }
            }
                    
            // Reached when no running sum passes the draw, as with an empty list.
            return ItemColor.Blue;
        }

        /// <summary>
        /// Copying the serialized values into a new object lets amounts and chances change during
        /// play without touching the loaded data.
        /// </summary>
        public class GenerationData : OwlNewGeneratorBaseData.GenerationData
        {
            public int Weight;
            
            public GenerationData(OwlNewGeneratorBaseData.GenerationData serializedData) : base(serializedData.Color, serializedData.Amount, serializedData.Moves, serializedData.Chance)
            {
                
            }
        }
    }
}
