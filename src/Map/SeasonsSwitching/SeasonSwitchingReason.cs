namespace Map.SeasonsSwitching
{
    /// <summary>
    /// Причины переключения сезона
    /// </summary>
    public enum SeasonSwitchingReason
    {
        /// <summary>
        /// Initializing is 0, so an unset reason reads as Initializing.
        /// </summary>
        Initializing,
        Scrolling
    }
}
