namespace Match3.Worlds
{
    /// <summary>
    /// Виды миров уровней
    /// </summary>
    public enum LevelWorld
    {
        /// <summary>
        /// Classic is value 0 and therefore the default level world.
        /// </summary>
        Classic,
        Portal
    }
}
