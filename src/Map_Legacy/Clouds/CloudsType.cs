namespace Map_Legacy.Clouds
{
    /// <summary>
    /// Виды облаков
    /// </summary>
    public enum CloudsType
    {
        /// <summary>
        /// Top is 0; same names as ScrollBorder but a distinct type.
        /// </summary>
        Top,
        Bottom,
    }
}
