/*
 * Holds a season, a level and friends' per-level info, and converts them to and from
 * JsonObject.JSON under the keys season, level and level_info. ToJsonObject writes the info list
 * as an array built from each entry's own ToJsonObject.
 */
using System.Collections.Generic;

namespace Mitaro.TreasureHunters.Social
{
    public class FriendsBestScore
    {
        private const string SEASON_KEY     = "season";
        private const string LEVEL_KEY      = "level";
        private const string LEVEL_INFO_KEY = "level_info";
        
        public int  Season;
        public int  Level;
        public List<FriendsLevelInfo> LevelInfo;

        public FriendsBestScore()
        {
            LevelInfo = new List<FriendsLevelInfo>();
        }

        public void ReadFromJson(JsonObject.JSON jsonObject)
        {
            Season = jsonObject.ToInt(SEASON_KEY);
            Level  = jsonObject.ToInt(LEVEL_KEY);
            
            var info = jsonObject.ToArray<JsonObject.JSON>(LEVEL_INFO_KEY);
            // Entries are appended to the existing list, so reading twice into one instance
            // repeats them.
            foreach (var e in info)
            {
                var item = new FriendsLevelInfo();
                item.ReadFromJson(e);
                LevelInfo.Add(item);
            }
        }
        
	    public JsonObject.JSON ToJsonObject()
	    {
		    var jsonObject = new JsonObject.JSON();
		    jsonObject.fields.Add(SEASON_KEY, Season);
		    jsonObject.fields.Add(LEVEL_KEY, Level);
		    // An empty list gives an empty array rather than a missing key.
		    var levelInfo = new JsonObject.JSON[LevelInfo.Count];
		    for (var i = 0; i < levelInfo.Length; i++)
		    {
			    levelInfo[i] = LevelInfo[i].ToJsonObject();
		    }
		    jsonObject.fields.Add(LEVEL_INFO_KEY, levelInfo);

		    return jsonObject;
	    }
    }
}
