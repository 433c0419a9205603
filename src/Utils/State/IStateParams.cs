namespace Utils.State
{
    /// <summary>
    /// Extra data a state change hands to the new state (see IStatable).
    /// </summary>
    public interface IStateParams
    {
    }
}
