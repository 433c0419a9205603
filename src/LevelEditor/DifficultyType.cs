namespace LevelEditor
{
    /// <summary>
    /// Виды возможных сложностей уровня
    /// </summary>
    public enum DifficultyType
    {
        /// <summary>
        /// Normal is value 0, so an unset difficulty reads as Normal.
        /// </summary>
        Normal,
        Hard
    }
}
