namespace Mitaro.TreasureHunters.Game
{
    /// <summary>
    /// Тип операции по получению предмета из пула во время генерации поля.
    /// </summary>
    public enum ItemInitializationType
    {
        /// <summary>
        /// Items are taken at field start or while the game runs.
        /// </summary>
        AtStart,
        AtRuntime,
    }
}
