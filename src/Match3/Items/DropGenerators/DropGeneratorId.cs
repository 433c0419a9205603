namespace Match3.Items.DropGenerators
{
    /// <summary>
    /// Виды id генераторов предметов.
    /// </summary>
    public enum DropGeneratorId
    {
        /// <summary>
        /// DownItem is 0; values follow declaration order, so append new ids.
        /// </summary>
        DownItem,
        Bomb,
        Rune,
        Medallion,
        Spirit,
		Mark
    }
}
