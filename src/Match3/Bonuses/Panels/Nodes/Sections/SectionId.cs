namespace Match3.Bonuses.Panels.Nodes.Sections
{
    /// <summary>
    /// Виды секций
    /// </summary>
    public enum SectionId
    {
        /// <summary>
        /// Active is value 0, so an unset section reads as Active.
        /// </summary>
        Active,
        Inactive
    }
}
