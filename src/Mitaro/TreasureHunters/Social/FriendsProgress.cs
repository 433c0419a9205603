/*
 * Defines three JSON-mapped records. FriendProgress holds a friend's level, score and optional
 * profile, and FriendsLevelScore holds a season, a level and a list of FriendProgress.
 * FriendsProgress holds an id, a season and a level. Each ToJsonObject writes its fields under its
 * own keys and each ReadFromJson reads them back, with the list type building one FriendProgress
 * per array entry.
 */
using System.Collections.Generic;

namespace Mitaro.TreasureHunters.Social
{
    public class FriendProgress
    {
	    private const string PROFILE_KEY = "profile";
	    /// <summary>
	    /// These keys are capitalized, while FriendsProgress uses lowercase ones.
	    /// </summary>
	    private const string LEVEL_KEY = "Level";
	    private const string SCORE_KEY = "Score";
	    
        public SocialProfile profile;
        public int Level;
        public int Score;

	    public JsonObject.JSON ToJsonObject()
	    {
		    var jsonObject = new JsonObject.JSON();
			jsonObject.fields.Add(LEVEL_KEY, Level);
			jsonObject.fields.Add(SCORE_KEY, Score);

			// A null profile leaves the profile key out of the output.
			if (profile != null)
				jsonObject.fields.Add(PROFILE_KEY, profile.ToJsonObject());

		    return jsonObject;
	    }

	    public void ReadFromJson(JsonObject.JSON jsonObject)
	    {
		    Level = jsonObject.ToInt(LEVEL_KEY);
		    Score = jsonObject.ToInt(SCORE_KEY);
		    // Reading always creates a new SocialProfile and fills it from the profile entry.
		    profile = new SocialProfile();
		    profile.ReadFromJson(jsonObject.ToJSON(PROFILE_KEY));
	    }
    }
    
    public class FriendsLevelScore
    {
        private const string SEASON_KEY = "Season";
        private const string LEVEL_KEY = "Level";
        private const string FRIENDS_KEY = "Friends";
        
        public int Season;
        public int Level;
        /// <summary>
        /// Nothing here creates this list before ReadFromJson, so it must be set before
        /// ToJsonObject is called.
        /// </summary>
        public List<FriendProgress> Friends;

	    public JsonObject.JSON ToJsonObject()
	    {
		    var jsonObject = new JsonObject.JSON();
		    jsonObject.fields.Add(SEASON_KEY, Season);
		    jsonObject.fields.Add(LEVEL_KEY, Level);
		    
		    // Each friend is written as a nested object in the Friends array, in list order.
		    var friends = new JsonObject.JSON[Friends.Count];
		    for (var i = 0; i < friends.Length; i++)
		    {
			    friends[i] = Friends[i].ToJsonObject();
		    }
		    
		    jsonObject.fields.Add(FRIENDS_KEY, friends);

		    return jsonObject;
	    }

	    public void ReadFromJson(JsonObject.JSON jsonObject)
	    {
		    Season = jsonObject.ToInt(SEASON_KEY);
		    Level = jsonObject.ToInt(LEVEL_KEY);

		    var friendsObjects = jsonObject.ToArray<JsonObject.JSON>(FRIENDS_KEY);

		    // Reading replaces the list rather than appending to it.
		    Friends = new List<FriendProgress>();
		    for (var i = 0; i < friendsObjects.Length; i++)
		    {
			    var friend = new FriendProgress();
			    friend.ReadFromJson(friendsObjects[i]);
			    Friends.Add(friend);
		    }
	    }
    }

    public class FriendsProgress
    {
	    private const string ID_KEY = "id";
	    private const string SEASON_KEY = "season";
	    private const string LEVEL_KEY = "level";
	    
        public string Id;
        public int season;
        public int level;
        
	    public JsonObject.JSON ToJsonObject()
	    {
		    return new JsonObject.JSON
		    {
			    fields =
			    {
				    { ID_KEY, Id },
				    { SEASON_KEY, season},
				    { LEVEL_KEY, level}
			    }
		    };
	    }

	    public void ReadFromJson(JsonObject.JSON jsonObject)
	    {
		    Id = jsonObject.ToString(ID_KEY);
		    season = jsonObject.ToInt(SEASON_KEY);
		    level = jsonObject.ToInt(LEVEL_KEY);
	    }
    }
}
