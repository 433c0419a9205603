/*
 * Keeps a stone eater's task names as a list of strings and converts that list to and from a JSON
 * object with a single "Tasks" array.
 */
using System.Collections.Generic;
using System.Linq;
using Scenes.Match3.Items.Main.Medallions;

namespace Match3.Models.Seasons.Levels.Rows.Cells.Items.StoneEaters
{
    public class StoneEaterModel
    {
        public List<string> Tasks = new List<string>();

        public StoneEaterModel(string[] tasks)
        {
            // Replaces the initial empty list with a new list copied from the array, so later
            // changes to the array do not reach Tasks.
            Tasks = tasks.ToList();
        }

        public StoneEaterModel(JsonObject.JSON json)
        {
            Tasks = json.ToArray<string>("Tasks").ToList();
        }

        public JsonObject.JSON ToJson()
        {
            var json = new JsonObject.JSON
            {
                fields =
                {
                    {"Tasks", Tasks.ToArray()}
                }
            };
            return json;
        }
    }
}
