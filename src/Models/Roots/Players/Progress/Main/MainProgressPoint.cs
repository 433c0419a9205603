namespace Models.Roots.Players.Progress.Main
{
    /// <summary>
    /// Where the player stands in the classic world: the season and level to play next.
    /// </summary>
    public class MainProgressPoint
    {
        public readonly int SeasonNumber;
        public readonly int LevelNumber;

        /// <summary>
        /// Every classic level of the season is won; only its paywall level is left.
        /// </summary>
        public readonly bool AllLevelsExceptPaywallCompleted;

        /// <summary>
        /// Every level, paywalls too, of every season the player has is won.
        /// </summary>
        public readonly bool AllAvailableSeasonsCompleted;

        public MainProgressPoint(int seasonNumber, int levelNumber, bool allLevelsExceptPaywallCompleted,
            bool allAvailableSeasonsCompleted)
        {
            SeasonNumber = seasonNumber;
            LevelNumber = levelNumber;
            AllLevelsExceptPaywallCompleted = allLevelsExceptPaywallCompleted;
            AllAvailableSeasonsCompleted = allAvailableSeasonsCompleted;
        }
    }
}
