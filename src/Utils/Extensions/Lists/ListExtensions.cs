// The rewrite's list shuffle (no file of the project held it), written from its callers, which shuffle generators,
// items and cells of a match: list.Match3RandomShuffle(). It draws from the match's random (Match3Random), as the
// primary's ShuffleViaGameRandom draws from GameRandom, so a replayed match shuffles alike.
using System.Collections.Generic;
using Match3.Random;

namespace Utils.Extensions.Lists
{
    public static class ListExtensions
    {
        public static void Match3RandomShuffle<T>(this IList<T> list)
        {
            var count = list.Count;
            for (var i = 0; i < count - 1; i++)
            {
                var other = Match3Random.Range(i, count);
                var item = list[i];
                list[i] = list[other];
                list[other] = item;
            }
        }
    }
}
