/*
 * Stores the grid positions a dragon item links to after and before it, and converts them to and
 * from JSON with optional "next" and "prev" objects that each hold "col" and "row" integers.
 * Either link may be null, and a null link is left out when writing, so an absent key and a null
 * link map onto each other in both directions.
 */
using Scenes.Match3.Fields;

namespace Match3.Models.Seasons.Levels.Rows.Cells.Items.Dragons
{
    public class DragonModel
    {
        /// <summary>
        /// Null when the JSON had no "next" key or none was set.
        /// </summary>
        public Link Next;
        public Link Prev;

        public DragonModel()
        {
        }

        public DragonModel(JsonObject.JSON json)
        {
            if (json.fields.ContainsKey("next"))
            {
                Next = new Link(json.ToJSON("next"));
            }
            if (json.fields.ContainsKey("prev"))
            {
                Prev = new Link(json.ToJSON("prev"));
            }
        }

        public JsonObject.JSON ToJson()
        {
            var json = new JsonObject.JSON();
            if (Next != null)
            {
                json.fields.Add("next", Next.ToJson());
            }
            if (Prev != null)
            {
                json.fields.Add("prev", Prev.ToJson());
            }
            return json;
        }

        public class Link
        {
            public Coords Coords;

            public Link(Coords coords)
            {
                Coords = coords;
            }

            public Link(JsonObject.JSON json)
            {
                // The column is the first Coords argument and the row the second, matching the
                // order in which ToJson reads them back out.
                Coords = new Coords(json.ToInt("col"), json.ToInt("row"));
            }

            public JsonObject.JSON ToJson()
            {
                var json = new JsonObject.JSON
                {
                    fields =
                    {
                        {"col", Coords.Column},
                        {"row", Coords.Row}
                    }
                };
                return json;
            }
        }
    }
}
