namespace Scenes.Shared
{
    /// <summary>
    /// Why a top panel is shown; it stays shown while any reason holds.
    /// </summary>
    public enum ShowReason
    {
        Windows,
        Bonuses
    }
}
