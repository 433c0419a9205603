/*
 * Pool of CellView instances that can be filled ahead of time and hands out instances reparented
 * under a given transform.
 */
using UnityEngine;

namespace Digger
{
    public class CellsPool : BasePool<CellView>
    {
        public CellView GetInstance(CellCoords coords, Transform parent)
        {
            var instance = GetInstance();
            instance.transform.parent = parent;
            return instance;
        }

        public void CreatePool(int count)
        {
            // Creates count instances up front; a count of zero or less creates none.
            for (int i = 0; i < count; i++)
            {
                CreateInstance();
            }
        }
    }
}
