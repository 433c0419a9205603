/*
 * Property of coloured items, with flags that tell match logic whether the item forms matches, is
 * destroyed in one, or moves to its centre.
 */
using Scenes.Match3.Items;

namespace Match3.Items.Properties
{
    using ItemColor = global::Scenes.Match3.Items.ItemColor;

    /// <summary>
    /// Интерфейс элементов с цветом.
    /// </summary>
    public interface IColorable : IProperty
    {
        ItemColor Color { get; }
        bool CanComposeMatch { get; }
        bool WillBeDestroyedInMatch { get; }
        bool CanMoveToCenterOfMatch { get; }
    }
}
