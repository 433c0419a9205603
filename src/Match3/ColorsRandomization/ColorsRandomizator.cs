using System.Linq;
using Match3.Random;
using Scenes.Match3.Items;

namespace Match3.ColorsRandomization
{
    using ItemColor = global::Scenes.Match3.Items.ItemColor;

    /// <summary>
    /// Picks a tile colour with the weights of the level's tile drop chances; with no weight at all
    /// it picks Blue.
    /// </summary>
    public class ColorsRandomizator
    {
        private readonly Match3Params _match3Params;

        public ColorsRandomizator(Match3Params match3Params)
        {
            _match3Params = match3Params;
        }

        public ItemColor GetRandomizedColor()
        {
            var chances = _match3Params.LevelModel.TilesDropChances.Chances.Where(c => c.Value > 0).ToList();
            var roll = Match3Random.Range(0f, chances.Sum(c => c.Value));

            foreach (var chance in chances)
            {
                if (roll < chance.Value)
                    return chance.Color;
                roll -= chance.Value;
            }

            return chances.Count > 0 ? chances[chances.Count - 1].Color : ItemColor.Blue;
        }
    }
}
