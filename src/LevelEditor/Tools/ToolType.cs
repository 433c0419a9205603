/*
 * Lists the tools the level editor offers for editing field content, many in plain and Stepwise
 * pairs. Members are numbered implicitly from zero, so inserting one shifts every later value.
 */
namespace LevelEditor.Tools
{
	public enum ToolType
	{
		Tile,
		TileAny,
		PlateStepwise,
		Plate,
		Eraser,
		Hole,
		DownItem,
		SuperType,
		MedallionStepwise,
		Medallion,
		DownItemStepwise,
		ChestStepwise,
		Chest,
		ChainStepwise,
		Chain,
		CloverStepwise,
		Clover,
		SpiritStepwise,
		Spirit,
		BombStepwise,
		Bomb,
		Sand,
		Treasure,
		ParrotStepwise,
		Parrot,
		ParrotGenerator,
		Portal,
		Beam,
		Mark,
		Bug,
		Liana,
		TinaStepwise,
		Tina,
		Sphere,
		Rune,
		CatStepwise,
		Cat,
		CatBox,
		Totem,
		StoneEater,
		BugGenerator,
		Dragon,
		Owl,
		OwlStepwise,
		OwlGenerator
	}
}
