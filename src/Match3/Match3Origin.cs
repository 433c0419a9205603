namespace Match3
{
    /// <summary>
    /// Почему был запущен матч3.
    /// </summary>
    public enum Match3Origin
    {
        /// <summary>
        /// Classic is value 0, so an unset origin reads as Classic.
        /// </summary>
        Classic,
		Defeat,
		Exit,
		Win
    }
}
