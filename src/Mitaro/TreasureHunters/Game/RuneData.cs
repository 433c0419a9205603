namespace Mitaro.TreasureHunters.Game
{
    /// <summary>
    /// Данные о руне
    /// </summary>
    public class RuneData : BaseItemData
    {
        /// <summary>
        /// Every rune starts with its item type fixed to Rune, so callers need not set it.
        /// </summary>
        public RuneData()
        {
            ItemType = ItemType.Rune;
        }
    }
}
