/*
 * Adds weighted random subtype selection for the drop generators whose models carry a chance
 * table. Initialize keeps the model cast to TModel alongside the base copy. GetRandomSubtype sums
 * the chances, draws a value in that range and walks the cumulative totals to choose an entry,
 * then converts that entry's SubType to the requested enum.
 */
using System;
using Game_Legacy.GameField;
using Game_Legacy.Moves;
using Game_Legacy.Moves.Signals;
using Game_Legacy.Tasks;
using Match3.Models.Seasons.Levels.Drops;
using Match3.Models.Seasons.Levels.Drops.Chancable;
using Match3.Random;
using Scenes.Match3.Fields;
using UnityEngine;
using Utils.Extensions;

namespace Game_Legacy
{
    public abstract class DropWithChanceGenerator<TModel> : BaseDropGenerator
        where TModel : ChancableDropModel
    {
        protected TModel _data;

        public DropWithChanceGenerator(IItemsGenerator itemsGenerator,
            IField field,
            IItemsPool itemsPool,
            ITasksManager tasksManager,
            MovesDecreasedSignal movesDecreasedSignal,
            IMovesController movesController) : base(itemsGenerator,
            field,
            itemsPool,
            tasksManager,
            movesDecreasedSignal,
            movesController)
        {
        }

        public override void Initialize(DropModel data)
        {
            base.Initialize(data);

            // The as-cast yields null if the model is not a TModel, and GetRandomSubtype then
            // fails on _data.Chances.
            _data = data as TModel;
        }

        /// <summary>
        /// Example: chances 1 and 3 give a total of 4; a draw of 0.5 picks the first entry, and 2.0
        /// picks the second.
        /// </summary>
        protected T GetRandomSubtype<T>()
        {
            float maxChance = 0.0f;

            _data.Chances.ForEach(chanceData =>
            {
                maxChance += chanceData.Chance;
            });

            float random = Match3Random.Range(0.0f, maxChance);
            float curr = 0;

            foreach (var chanceData in _data.Chances)
            {
                curr += chanceData.Chance;

                // Using >= means a draw exactly on a boundary picks the earlier entry.
                if (curr >= random)
                {
                    return chanceData.SubType.ToEnum<T>();
                }
            }

            // Reached when Chances is empty or no running total reaches the draw; the caller then
            // gets the enum's default value.
            return default(T);
        }
    }
}
