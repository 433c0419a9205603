/*
 * Maps a window's stack index to a z depth, 50 units apart: index 0 gives -50 and index 2 gives
 * -150.
 */
using UnityEngine;

namespace Windows
{
    public static class WindowPositionCalculator
    {
        public static int GetZ(int windowNumber)
        {
            return -((windowNumber + 1) * 50);
        }
    }
}
