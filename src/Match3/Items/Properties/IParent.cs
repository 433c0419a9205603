/*
 * Exposes a single child item and the Transform it is parented under, and attaches a child through
 * a setter.
 */
using Match3.Items.Children;
using UnityEngine;

namespace Match3.Items.Properties
{
    /// <summary>
    /// Интерфейс родителя.
    /// </summary>
    public interface IParent
    {
        IChildItem Child { get; }
        Transform ParentForChild { get; }
        void SetChild(IChildItem item);
    }
}
