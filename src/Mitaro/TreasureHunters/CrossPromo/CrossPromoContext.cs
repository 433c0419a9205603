namespace CrossPromo
{
    /// <summary>
    /// Places in the flow where cross promotion can be shown.
    /// </summary>
    public enum CrossPromoContext
    {
        AfterFirstLevel,
        BeforeLives,
        // Shown at most once a day (CrossPromoController).
        ExitType,
    }
}
