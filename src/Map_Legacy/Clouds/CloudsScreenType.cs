namespace Map_Legacy.Clouds
{
    /// <summary>
    /// Виды состояний экрана облаков
    /// </summary>
    public enum CloudsScreenType
    {
        /// <summary>
        /// Separate from CloudsScreenStateId; the two enums are not interchangeable.
        /// </summary>
        NeedToCompleteSeason,
        NewVersionSoon,
    }
}
