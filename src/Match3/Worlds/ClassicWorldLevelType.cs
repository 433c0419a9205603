namespace Match3.Worlds
{
    /// <summary>
    /// Виды уровней в классическом мире
    /// </summary>
    public enum ClassicWorldLevelType
    {
        /// <summary>
        /// Same members as Map.Levels.LevelType but a separate type; converting needs an explicit
        /// cast.
        /// </summary>
        Classic,
        Paywall
    }
}
