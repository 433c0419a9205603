/*
 * In-place list helpers: one swaps two indices, and one shuffles with the game's own random
 * source.
 */
using System.Collections.Generic;

using Game;

public static class ListExtensions
{
	public static void Swap<T> (this List<T> list, int firstIndex, int secondIndex)
	{
		var temp = list [firstIndex];
		list [firstIndex] = list [secondIndex];
		list [secondIndex] = temp;
	}

	public static void ShuffleViaGameRandom<T> (this List<T> ts)
	{
		var count = ts.Count;
		var last = count - 1;
		// Position i is swapped with an index from GameRandom.Range(i, count), and lists of zero
		// or one item run no iterations.
		for (var i = 0; i < last; ++i)
		{
			var r = GameRandom.Range (i, count);
			var tmp = ts [i];
			ts [i] = ts [r];
			ts [r] = tmp;
		}
	}
}
