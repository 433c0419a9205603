/*
 * Picks a drop subtype by weighted random choice. Initialize stores the drop model as the concrete
 * model type, and GetRandomSubtype sums the chance weights, draws a value in that range and walks
 * the running totals to select an entry.
 */
using Match3.Fields;
using Match3.ItemsGenerating.Signals;
using Match3.Models.Seasons.Levels.Drops;
using Match3.Models.Seasons.Levels.Drops.Chancable;
using Match3.Moves.Signals;
using Match3.Random;
using Models.Roots.Players.Scenes.Match3;
using Models.Roots.Players.Scenes.Match3.Moves;
using System;
using Utils.Extensions;

namespace Match3.Items.DropGenerators
{
    using ChanceData = global::Match3.Models.Seasons.Levels.Drops.ChanceData;

    public abstract class ChanceDropGenerator<TModel> : DropGenerator where TModel : ChancableDropModel
    {
        protected TModel _data;
        protected ChanceDropGenerator(Field field, ItemHasBeenGenerated itemHasBeenGenerated, TasksModel tasksModel, MoveHasBeenUsed moveHasBeenUsed, MovesModel movesModel) : base(field, itemHasBeenGenerated, tasksModel, moveHasBeenUsed, movesModel) { }

        public override void Initialize(DropModel data)
        {
            base.Initialize(data);
            // This is null when data is not a TModel, so Initialize must receive the matching
            // model before GetRandomSubtype runs.
            _data = data as TModel;
        }

        protected TEnum GetRandomSubtype <TEnum> () where TEnum : struct
        {
          float maxChance = 0;

          _data.Chances.ForEach(chanceData => maxChance += chanceData.Chance);

          float chance = Match3Random.Range(0, maxChance);
          float currentPos = 0;

          foreach (ChanceData chanceData in _data.Chances)
          {
            currentPos += chanceData.Chance;

            // Chances 2, 3, 5 give running totals 2, 5, 10, so a draw of 4 passes the first entry
            // and selects the second.
            if (currentPos >= chance)
            {
              return chanceData.SubType.ToEnum<TEnum>();
            }
          }
          // This is reached when no running total reaches the draw, for example when Chances is
          // empty.
          return default(TEnum);
        }
  }
}
