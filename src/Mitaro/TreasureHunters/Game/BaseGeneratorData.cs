/*
 * Serializable base data for generators, holding the field cell coordinates.
 */
using System;

namespace Mitaro.TreasureHunters.Game
{
    [Serializable]
    public class BaseGeneratorData
    {
        public ItemCoords Coords;
    }
}
