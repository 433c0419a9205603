namespace Map.Clouds.Screen.States
{
    /// <summary>
    /// Виды состояний экрана облаков
    /// </summary>
    public enum CloudsScreenStateId
    {
        /// <summary>
        /// A separate enum from Map_Legacy.Clouds.CloudsScreenType despite the similar summary.
        /// </summary>
        UncompletedSeason,
        LastSeason,
    }
}
