namespace Match3.Bonuses.Panels
{
    /// <summary>
    /// Виды состояний панели бонусов
    /// </summary>
    public enum BonusPanelState
    {
        /// <summary>
        /// Default is value 0, matching default(BonusPanelState).
        /// </summary>
        Default,
        SelectedBonus
    }
}
