/*
 * Reads the spawn cell from level JSON only for entries of type "bird_new"; any other entry leaves
 * Coords at its default.
 */
using System;

namespace Mitaro.TreasureHunters.Game
{
    [Serializable]
    public class OwlNewGeneratorData : BaseGeneratorData
    {
        private const string TYPE_KEY = "type";
        private const string COL_KEY = "col";
        private const string ROW_KEY = "row";

        public OwlNewGeneratorData(JsonObject.JSON json)
        {
            if (json.ToString(TYPE_KEY) == "bird_new")
                Coords = new ItemCoords(json.ToInt(COL_KEY), json.ToInt(ROW_KEY));
        }
    }
}
