using UnityEngine;

namespace Utils.UI.Scrolls.Infinite
{
    /// <summary>
    /// Entries follow each other downwards.
    /// </summary>
    public class VerticalInfiniteScroll : InfiniteScroll
    {
        protected override Vector3 Direction
        {
            get { return Vector3.down; }
        }
    }
}
