/*
 * Level task kinds. None is -1, so Mark is 0 and Liana is 19, and default(TaskId) is Mark, not
 * None.
 */
namespace Scenes.Match3.Tasks
{
	public enum TaskId
	{
						None = -1,
					Mark,
					Tile,
					DownItem,
					Plate,
					Rune,
					Cat,
					Bug,
					Bomb,
					Totem,
					Owl,
					Spirit,
					Medallion,
					Sand,
					Clover,
					Parrot,
					Sphere,
					Dragon,
					Treasure,
					Score,
					Liana
	}
}
