/*
 * Base for cell generator models, holding the grid position; derived models call the JSON
 * constructor to read it and add their own fields to the JSON that ToJson returns.
 */
using System;
using Scenes.Match3.Fields;

namespace Match3.Models.Seasons.Levels.Generators.Cells
{
    [Serializable]
    public class GeneratorModel
    {
        private const string COL_KEY = "col";
        private const string ROW_KEY = "row";

        public Coords Coords;

        public GeneratorModel()
        {
        }

        public GeneratorModel(JsonObject.JSON json)
        {
            // The column comes from "col" and the row from "row".
            Coords = new Coords(json.ToInt(COL_KEY), json.ToInt(ROW_KEY));
        }

        public virtual JsonObject.JSON ToJson()
        {
            return new JsonObject.JSON
            {
                fields =
                {
                    {COL_KEY, Coords.Column},
                    {ROW_KEY, Coords.Row}
                }
            };
        }
    }
}
