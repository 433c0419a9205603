namespace Game.Task
{
    /// <summary>
    /// Values are explicit; level data may depend on them.
    /// </summary>
    public enum TaskType
    {
        None = 0,

        /// <summary>
        /// Плитки.
        /// </summary>
        Tile = 1,

        /// <summary>
        /// Коты.
        /// </summary>
        Cats = 2,

        /// <summary>
        /// Совы.
        /// </summary>
        Owl = 3,

        /// <summary>
        /// Жуки.
        /// </summary>
        Bug = 4,

        /// <summary>
        /// Тотемы.
        /// </summary>
        Totem = 5,

        /// <summary>
        /// Руны.
        /// </summary>
        Rune = 6,

        /// <summary>
        /// Плиты.
        /// </summary>
        Plate = 7,

        DownItem = 8,

        /// <summary>
        /// Задание на убирание бомб с поля.
        /// </summary>
        Bomb = 9,

        /// <summary>
        /// Задание на убирание единорога.
        /// </summary>
        Spirit = 10,

        Medallion = 11,

        Sand = 12,
        Clover = 13,

        Parrot = 14,

        Sphere = 15,

        Dragon = 16,

        /// <summary>
        /// Stars and Score are level-wide goals rather than board items.
        /// </summary>
        Stars = 17,

        Score = 18,
		
		/// <summary>
		/// Matches ItemType.Treasure.
		/// </summary>
		Treasure = 19,
	}
}
