/*
 * Pairs a player id with that player's stats for one level, read from the ppid key and the nested
 * data object.
 */
using SelmeTo.JsonObject;

namespace SelmeTo
{
    public class BestScoreResponseItem
    {
        private const string DATA_KEY = "data";
        private const string PPID_KEY = "ppid";
        public readonly Level Data = new Level();
        public string Ppid;

        public void ReadFromJson(JSON json)
        {
            Data.ReadFromJson(json.ToJSON(DATA_KEY));
            Ppid = json.ToString(PPID_KEY);
        }
    }
}
