namespace Match3.Items.Main.Spheres
{
    /// <summary>
    /// Виды состояний сферы.
    /// </summary>
    public enum SphereState
    {
        /// <summary>
        /// Closed is value 0, so an unset sphere state reads as Closed.
        /// </summary>
        Closed,
        Opened,
        Activated
    }
}
