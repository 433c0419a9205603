using System.Collections.Generic;
using System.Linq;
using Scenes.Match3.Fields;

namespace DrareRen.Match3
{
    /// <summary>
    /// The cells a group item covers (a treasure, a totem, a stone eater), kept on its anchor
    /// cell's item as the "GroupChildrenCoords" parameter: the JSON text of a "coords" array of
    /// "column,row" strings.
    /// </summary>
    public class GroupChildrenCoords
    {
        private const string COORDS_KEY = "coords";

        public readonly Coords[] Coords;

        public GroupChildrenCoords(IEnumerable<Coords> coords)
        {
            Coords = coords.ToArray();
        }

        public JsonObject.JSON ToJson()
        {
            var json = new JsonObject.JSON();
            json.fields.Add(COORDS_KEY, Coords.Select(c => c.ToString()).ToArray());
            return json;
        }
    }
}
