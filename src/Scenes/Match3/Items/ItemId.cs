/*
 * Item kinds with fixed numbers. Values 2 and 5 are unnamed because DownItem is pinned at 3 and
 * Rune at 6, and the members after those count up by one.
 */
namespace Scenes.Match3.Items
{
	public enum ItemId
	{
					ThroughHole,
					Tile,
					DownItem = 3,
					Plate,
					Rune = 6,
					Cat,
					CatBox,
					Bug,
					Chest,
					Empty,
					Bomb,
					Totem,
					Chain,
					Owl,
					Spirit,
					Medallion,
					Sand,
					Clover,
					NotThroughHole,
					Parrot,
					Sphere,
					Dragon,
					StoneEater,
					Treasure,
					Wall,
					Skull,
					SpinnerCell,
					ParrotGenerator,
					Portal,
					Beam,
					Mark,
					Liana,
					Tina,

					/// <summary>
					/// BugGenerator continues the count at 35, and OwlGenerator is 36.
					/// </summary>
					BugGenerator,
					OwlGenerator
	}
}
