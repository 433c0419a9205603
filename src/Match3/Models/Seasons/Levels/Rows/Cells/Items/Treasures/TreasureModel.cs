/*
 * Stores a treasure's grid position and id, read from and written to a JSON object with integer
 * "col", "row" and "type" fields.
 */
using Scenes.Match3.Fields;
using Scenes.Match3.Items.Substrates.Treasures;

namespace Match3.Models.Seasons.Levels.Rows.Cells.Items.Treasures
{
    public class TreasureModel
    {
        public Coords Coords;
        public TreasureId TreasureId;

        public TreasureModel(JsonObject.JSON json)
        {
            Coords = new Coords(json.ToInt("col"), json.ToInt("row"));
            // The cast accepts any integer, so a "type" number that matches no TreasureId member
            // still produces a value instead of an error.
            TreasureId = (TreasureId) json.ToInt("type");
        }

        public TreasureModel(Coords coords, TreasureId treasureId)
        {
            Coords = coords;
            TreasureId = treasureId;
        }

        public JsonObject.JSON ToJson()
        {
            // Writes the id as its integer value, matching the cast used when reading.
            var json = new JsonObject.JSON
            {
                fields =
                {
                    {"col", Coords.Column},
                    {"row", Coords.Row},
                    {"type", (int)TreasureId},
                }
            };
            return json;
        }
    }
}
