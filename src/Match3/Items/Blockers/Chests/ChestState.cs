namespace Match3.Items.Blockers.Chests
{
    /// <summary>
    /// Виды состояний баунти-сундука
    /// </summary>
    public enum ChestState
    {
        /// <summary>
        /// Static is value 0 and therefore the default state.
        /// </summary>
        Static,
        Animation
    }
}
