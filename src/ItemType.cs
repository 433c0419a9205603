/// <summary>
/// The values skip 2 and 5: DownItem is 3, Rune 6 and Parrot 21.
/// </summary>
public enum ItemType
{
	Hole,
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
	RoundedHole,
	Parrot
}
