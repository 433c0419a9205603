namespace Map_Legacy
{
    /// <summary>
    /// Вход на карту после матч3 уровня.
    /// </summary>
    public enum MapEntryMode
    {
        /// <summary>
        /// None is 0, so default(MapEntryMode) means no special entry.
        /// </summary>
        None,
        MoveToNextLevelAndStart,
        SwitchToNextSeason,
        MoveToNextLevelButDontStart
    }
}
