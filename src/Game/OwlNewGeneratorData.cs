/*
 * Reads only the column and row of a bird_new JSON entry into Coords; entries of other types leave
 * Coords at its default.
 */
using System;
using JsonObject;

namespace Game
{
    [Serializable]
    public class OwlNewGeneratorData : BaseGeneratorData
    {
        private const string TYPE_KEY = "type";
        private const string COL_KEY = "col";
        private const string ROW_KEY = "row";

        public OwlNewGeneratorData(JSON json)
        {
            if (json.ToString(TYPE_KEY) != "bird_new")
            {
                return;
            }

            Coords = new ItemCoords(json.ToInt(COL_KEY), json.ToInt(ROW_KEY));
        }
    }
}
