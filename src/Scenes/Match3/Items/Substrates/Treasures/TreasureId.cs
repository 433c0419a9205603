/*
 * Treasure sizes numbered from 1, so 0 is unnamed. For example, Treasure_8x4 is 8.
 */
namespace Scenes.Match3.Items.Substrates.Treasures
{
	public enum TreasureId
	{
					Treasure_1x2 = 1,
					Treasure_2x1,
					Treasure_2x4,
					Treasure_4x2,
					Treasure_3x6,
					Treasure_6x3,
					Treasure_4x8,
					Treasure_8x4
	}
}
