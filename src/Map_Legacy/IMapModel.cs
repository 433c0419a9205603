namespace Map_Legacy
{
    /// <summary>
    /// Интерфейс модели карты.
    /// </summary>
    public interface IMapModel
    {
        /// <summary>
        /// Read-only here; IMapController.SetSeason takes the same int season.
        /// </summary>
        int CurrentSeason { get; }
    }
}
