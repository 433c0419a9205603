using System.Linq;
using DrareRen.Match3;
using Scenes.Match3.Fields;

namespace Match3
{
    /// <summary>
    /// Reads the coords an item's text parameters hold: "column,row" (Coords.ToString) and the
    /// JSON text GroupChildrenCoords writes.
    /// </summary>
    public static class ItemParamsExtensions
    {
        public static Coords ToCoords(this string value)
        {
            var parts = value.Split(',');
            return new Coords(int.Parse(parts[0].Trim()), int.Parse(parts[1].Trim()));
        }

        public static GroupChildrenCoords ToGroupChildrenCoords(this string value)
        {
            var coords = new JsonObject.JSON(value).ToArray<string>("coords") ?? new string[0];
            return new GroupChildrenCoords(coords.Select(c => c.ToCoords()));
        }
    }
}
