/// <summary>
/// Lists task types, with None first so it is the default zero value.
/// </summary>
public enum TaskType
{
	None,
	Tile,
	Cats,
	Owl,
	Bug,
	Totem,
	Rune,
	Plate,
	DownItem,
	Bomb,
	Spirit,
	Medallion,
	Sand,
	Clover,
	Parrot
}
