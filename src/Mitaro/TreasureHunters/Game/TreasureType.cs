/*
 * Treasure footprints numbered from 1, so the default value 0 matches no member.
 */
using System;

namespace Game
{
    [Serializable]
    public enum TreasureType
    {
        Treasure1x2 = 1,
        Treasure2x1 = 2,
        Treasure2x4 = 3,
        Treasure4x2 = 4,
        Treasure3x6 = 5,
        Treasure6x3 = 6,
    }
}
