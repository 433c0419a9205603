using System.Collections.Generic;
using Scenes.Match3.Items;

namespace Scenes.Match3.Scores
{
    /// <summary>
    /// The points an item kind brings when it is destroyed, and (not -1) what it brings while it
    /// is a current task.
    /// </summary>
    public class Score
    {
        public readonly ItemId ItemId;
        public readonly int Points;
        public readonly int PointsIfInTask;

        public Score(ItemId itemId, int points, int pointsIfInTask = -1)
        {
            ItemId = itemId;
            Points = points;
            PointsIfInTask = pointsIfInTask;
        }
    }

    /// <summary>
    /// The item kinds' points, as the primary's score controller counts them for a plain item.
    /// </summary>
    public static class ScoreConstants
    {
        public static readonly List<Score> Scores = new List<Score>
        {
            new Score(ItemId.Tile, 10, 300),
            new Score(ItemId.Cat, 500),
            new Score(ItemId.Chest, 0),
            new Score(ItemId.Plate, 1000),
            new Score(ItemId.Owl, 1000),
            new Score(ItemId.DownItem, 5000),
            new Score(ItemId.Totem, 5000),
            new Score(ItemId.Bug, 2000),
            new Score(ItemId.Rune, 1000),
            new Score(ItemId.Bomb, 500),
            new Score(ItemId.Spirit, 3000),
            new Score(ItemId.Medallion, 200),
            new Score(ItemId.Sand, 200),
            new Score(ItemId.Clover, 100),
            new Score(ItemId.Parrot, 2000),
            new Score(ItemId.Sphere, 1000),
            new Score(ItemId.Dragon, 200),
            new Score(ItemId.Treasure, 1000)
        };
    }
}
