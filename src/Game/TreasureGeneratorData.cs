/*
 * Reads a treasure value and a cell from a JSON entry whose type is treasure; the same string
 * serves as the type value and as the key of the value. Other entries leave Treasure at 0 and
 * Coords at its default.
 */
using System;
using JsonObject;

namespace Game
{
    [Serializable]
    public class TreasureGeneratorData : BaseGeneratorData
    {
        private const string TYPE_KEY = "type";
        private const string TREASURE_KEY = "treasure";
        private const string COL_KEY = "col";
        private const string ROW_KEY = "row";

        public int Treasure;

        public TreasureGeneratorData(JSON json)
        {
            if (json.ToString(TYPE_KEY) != TREASURE_KEY)
            {
                return;
            }

            Treasure = json.ToInt(TREASURE_KEY);
            Coords = new ItemCoords(json.ToInt(COL_KEY), json.ToInt(ROW_KEY));
        }
    }
}
