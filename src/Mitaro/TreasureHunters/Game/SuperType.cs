namespace Mitaro.TreasureHunters.Game
{
    /// <summary>
    /// Типы суперобьектов.
    /// </summary>
    public enum SuperType
    {
        /// <summary>
        /// Simple is the normal item with no super effect.
        /// </summary>
        Simple,
        LongHorizontal,
        LongVertical,
        Cross,
        SuperLong,
    }
}
