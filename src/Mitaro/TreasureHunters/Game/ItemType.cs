namespace Game
{
    /// <summary>
    /// Тип предмета на игровой доске.
    /// </summary>
    public enum ItemType
    {
        /// <summary>
        /// The gaps at 2 and 5 leave later values fixed, so members are only appended at the end.
        /// </summary>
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
        Parrot,
        Sphere,
        Dragon,
        StoneEater,
        /// <summary>
        /// Must stay in step with TreasureType and TaskType.Treasure.
        /// </summary>
        Treasure,
        Wall,
        Skull,
        SpinnerCell,

        /// <summary>
        /// No item of the field has this type.
        /// </summary>
        None = -1,
	}
}
