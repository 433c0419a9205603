/*
 * Serializable drop step unit with explicit values, so reordering the members keeps the stored
 * numbers.
 */
using System;

namespace Match3.Models.Seasons.Levels.Drops
{
    [Serializable]
    public enum StepType
    {
        Tiles = 0,
        Moves = 1
    }
}
