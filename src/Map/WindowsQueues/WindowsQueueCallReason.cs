namespace Map.WindowsQueues
{
    /// <summary>
    /// Причия вызова очереди окон.
    /// </summary>
    public enum WindowsQueueCallReason
    {
        /// <summary>
        /// Members are alphabetical; inserting one mid-list shifts every later value.
        /// </summary>
        AfterMatch3,
        AppStart,
        Other,
        Unpause
    }
}
