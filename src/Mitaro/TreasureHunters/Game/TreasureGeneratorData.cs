/*
 * Reads the treasure number and cell from level JSON when the entry's type is "treasure";
 * otherwise Treasure stays 0 and Coords keeps its default.
 */
using System;

namespace Mitaro.TreasureHunters.Game
{
    [Serializable]
    public class TreasureGeneratorData : BaseGeneratorData
    {
        private const string TYPE_KEY = "type";
        private const string TREASURE_KEY = "treasure";
        private const string COL_KEY = "col";
        private const string ROW_KEY = "row";
        public int Treasure;

        public TreasureGeneratorData(JsonObject.JSON json)
        {
            if (json.ToString(TYPE_KEY) == "treasure")
            {
                Treasure = json.ToInt(TREASURE_KEY);
                Coords = new ItemCoords(json.ToInt(COL_KEY), json.ToInt(ROW_KEY));
            }
        }
    }
}
