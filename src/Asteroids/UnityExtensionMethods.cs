/*
 * Extension methods that replace one coordinate of a Transform's world position and keep the other
 * two unchanged.
 */
using UnityEngine;

namespace Asteroids
{
    public static class UnityExtensionMethods
    {
        /// <summary>
        /// Vector3 is a struct, so the position is copied, edited and assigned back; writing
        /// transform.position.x directly does not compile.
        /// </summary>
        public static void SetX(this Transform transform, float x)
        {
            Vector3 pos = transform.position;
            pos.x = x;
            transform.position = pos;
        }

        public static void SetY(this Transform transform, float y)
        {
            Vector3 pos = transform.position;
            pos.y = y;
            transform.position = pos;
        }

        public static void SetZ(this Transform transform, float z)
        {
            Vector3 pos = transform.position;
            pos.z = z;
            transform.position = pos;
        }
    }
}
