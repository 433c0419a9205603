namespace Mitaro.TreasureHunters.Game.Task
{
    /// <summary>
    /// Цвета, доступные в качестве целей на карте. Включают в себя только первые шесть цветов, определенные в
    /// enum ItemColor.
    /// </summary>
    public enum TaskColor
    {
        /// <summary>
        /// Order differs from ItemColor and none is -1, so convert by name rather than by number.
        /// </summary>
        blue,
        green,
        orange,
        purple,
        red,
        white,
        none = -1,
    }
}
