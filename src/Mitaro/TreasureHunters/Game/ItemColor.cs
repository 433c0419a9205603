namespace Mitaro.TreasureHunters.Game
{
    /// <summary>
    /// None is zero, the default; the real colours start at one.
    /// </summary>
    public enum ItemColor
    {
        None,

        /// <summary>
        /// Первый(красный).
        /// </summary>
        Red,

        /// <summary>
        /// Второй(синий).
        /// </summary>
        Blue,

        /// <summary>
        /// Третий(зеленый).
        /// </summary>
        Green,

        /// <summary>
        /// Четвертый(белый).
        /// </summary>
        White,

        /// <summary>
        /// Пятый(оранжевый).
        /// </summary>
        Orange,

        /// <summary>
        /// Шестой(фиолетовый).
        /// </summary>
        Purple
    }
}
