using UnityEngine;

namespace Utils.UI.Scrolls.Infinite
{
    /// <summary>
    /// Entries follow each other to the right.
    /// </summary>
    public class HorizontalInfiniteScroll : InfiniteScroll
    {
        protected override Vector3 Direction
        {
            get { return Vector3.right; }
        }
    }
}
