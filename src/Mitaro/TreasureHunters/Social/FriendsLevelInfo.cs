/*
 * Holds one friend's uid and score and maps them to and from JSON under Uid and Score, the form
 * FriendsBestScore stores in its level_info array.
 */
namespace Mitaro.TreasureHunters.Social
{
    public class FriendsLevelInfo
    {
        private const string UID_KEY   = "Uid";
        private const string SCORE_KEY = "Score"; 
        
        public string Uid;
        public int    Score;

        public void ReadFromJson(JsonObject.JSON jsonObject)
        {
            Uid   = jsonObject.ToString(UID_KEY);
            Score = jsonObject.ToInt(SCORE_KEY);
        }

	    public JsonObject.JSON ToJsonObject()
	    {
		    return new JsonObject.JSON
		    {
			    fields =
			    {
				    {UID_KEY, Uid},
				    {SCORE_KEY, Score}
			    }
		    };
	    }
    }
}
