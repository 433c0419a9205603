namespace Game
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

        /// <summary>
        /// Other names the game's code uses for Simple.
        /// </summary>
        None = Simple,
        NonSuper = Simple,
    }
}
