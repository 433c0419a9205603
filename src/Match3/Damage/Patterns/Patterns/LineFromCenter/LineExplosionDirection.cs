namespace Match3.Damage.Patterns.Patterns.LineFromCenter
{
    /// <summary>
    /// Виды направления взрыва
    /// </summary>
    public enum LineExplosionDirection
    {
        /// <summary>
        /// Vertical is value 0 and therefore the default direction.
        /// </summary>
        Vertical,
        Horizontal
    }
}
