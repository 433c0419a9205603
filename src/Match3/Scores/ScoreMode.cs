namespace Match3.Scores
{
    /// <summary>
    /// Режим очков.
    /// </summary>
    public enum ScoreMode
    {
        /// <summary>
        /// Classic is value 0, so an unset score mode is Classic.
        /// </summary>
        Classic,
        MovesToScore
    }
}
