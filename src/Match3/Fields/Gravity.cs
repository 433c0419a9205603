namespace Match3.Fields
{
    /// <summary>
    /// Direction of fall.
    /// </summary>
    public enum Gravity
    {
        /// <summary>
        /// Shares its name with GooglePlayGames.BasicApi.Gravity; qualify when both namespaces are
        /// imported.
        /// </summary>
        TopDown,
        BottomUp,
        LeftToRight,
        RightToLeft
    }
}
