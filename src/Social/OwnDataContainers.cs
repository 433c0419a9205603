/*
 * Holds friend score and progress records and converts each to and from a JsonObject.JSON tree
 * using fixed keys. Nested records follow one pattern: a parent's ReadFromJson makes a child for
 * every array element and calls its ReadFromJson. Its ToJsonObject likewise fills an array from
 * the children's ToJsonObject. Each class writes and reads the same key constants, but spelling
 * differs between classes, for example season in FriendsBestScore and Season in FriendsLevelScore.
 */
using JsonObject;

namespace Social
{
    /// <summary>
    /// Best score data
    /// </summary>
    public class FriendsBestScore
    {
        public System.Int32 Season;
        public System.Int32 Level;
        public System.Collections.Generic.List<FriendsLevelInfo> LevelInfo;

        private const string SEASON_KEY = "season";
        private const string LEVEL_KEY = "level";
        private const string LEVEL_INFO_KEY = "level_info";
        /// <summary>
        /// LevelInfo starts empty because ReadFromJson appends to it; reading twice into one object
        /// therefore doubles the entries.
        /// </summary>
        public FriendsBestScore()
        {
            LevelInfo = new System.Collections.Generic.List<FriendsLevelInfo>();
        }

        public void ReadFromJson(JsonObject.JSON jsonObject)
        {
            Season = jsonObject.ToInt(SEASON_KEY);
            Level = jsonObject.ToInt(LEVEL_KEY);

            var levelInfos = jsonObject.ToArray<JsonObject.JSON>(LEVEL_INFO_KEY);
            foreach (var levelInfo in levelInfos)
            {
                var info = new FriendsLevelInfo();
                info.ReadFromJson(levelInfo);
                LevelInfo.Add(info);
            }
        }

        /// <summary>
        /// Builds a new JSON on each call; an empty LevelInfo still writes level_info as an empty
        /// array.
        /// </summary>
        public JsonObject.JSON ToJsonObject()
        {
            JsonObject.JSON result = new JsonObject.JSON();
            result.fields.Add(SEASON_KEY, Season);
            result.fields.Add(LEVEL_KEY, Level);
            var levelInfos = new JsonObject.JSON[LevelInfo.Count];
            for (int i = 0; i < levelInfos.Length; i++)
            {
                levelInfos[i] = LevelInfo[i].ToJsonObject();
            }
            result.fields.Add(LEVEL_INFO_KEY, levelInfos);
            return result;
        }
    }
    public class FriendsLevelInfo
    {
        public System.String Uid;
        public System.Int32 Score;

        /// <summary>
        /// Keys here are capitalized, unlike the lowercase keys of FriendsBestScore, so the nested
        /// entries must use Uid and Score exactly.
        /// </summary>
        private const string UID_KEY = "Uid";
        private const string SCORE_KEY = "Score";
        public FriendsLevelInfo()
        {
        }

        public void ReadFromJson(JsonObject.JSON jsonObject)
        {
            Uid = jsonObject.ToString(UID_KEY);
            Score = jsonObject.ToInt(SCORE_KEY);
        }

        public JsonObject.JSON ToJsonObject()
        {
            var result = new JSON();
            result.fields.Add(UID_KEY, Uid);
            result.fields.Add(SCORE_KEY, Score);
            return result;
        }
    }

    public class FriendProgress
    {
        public SocialProfile profile;
        public System.Int32 Level;
        public System.Int32 Score;

        private const string PROFILE_KEY = "profile";
        private const string LEVEL_KEY = "Level";
        private const string SCORE_KEY = "Score";

        public FriendProgress()
        {

        }

        /// <summary>
        /// profile is written only when set; an object without one produces JSON that has no
        /// profile key.
        /// </summary>
        public JSON ToJsonObject()
        {
            JSON result = new JSON();
            result.fields.Add(LEVEL_KEY, Level);
            result.fields.Add(SCORE_KEY, Score);
            if (profile != null)
            {
                result.fields.Add(PROFILE_KEY, profile.ToJsonObject());
            }
            return result;
        }

        public void ReadFromJson(JsonObject.JSON jsonObject)
        {
            Level = jsonObject.ToInt(LEVEL_KEY);
            Score = jsonObject.ToInt(SCORE_KEY);
            // A new SocialProfile replaces profile on every read, so after a read it is never
            // null, even though ToJsonObject allows it to be.
            profile = new SocialProfile();
            profile.ReadFromJson(jsonObject.ToJSON(PROFILE_KEY));
        }
    }

    public class FriendsLevelScore
    {
        public System.Int32 Season;
        public System.Int32 Level;
        public System.Collections.Generic.List<FriendProgress> Friends;

        private const string SEASON_KEY = "Season";
        private const string LEVEL_KEY = "Level";
        private const string FRIENDS_KEY = "Friends";
        /// <summary>
        /// The constructor leaves Friends null, so ToJsonObject requires ReadFromJson or an
        /// assignment first; otherwise Friends.Count throws.
        /// </summary>
        public FriendsLevelScore()
        {
        }

        public JsonObject.JSON ToJsonObject()
        {
            JSON result = new JSON();
            result.fields.Add(SEASON_KEY, Season);
            result.fields.Add(LEVEL_KEY, Level);
            var jsonArray = new JSON[Friends.Count];
            for (var i = 0; i < jsonArray.Length; i++)
            {
                jsonArray[i] = Friends[i].ToJsonObject();
            }
            result.fields.Add(FRIENDS_KEY, jsonArray);
            return result;
        }

        public void ReadFromJson(JsonObject.JSON jsonObject)
        {
            Season = jsonObject.ToInt(SEASON_KEY);
            Level = jsonObject.ToInt(LEVEL_KEY);
            var jsonArray = jsonObject.ToArray<JsonObject.JSON>(FRIENDS_KEY);
            // A fresh list is made on every read, so repeated reads replace the friends rather
            // than appending as FriendsBestScore does.
            Friends = new System.Collections.Generic.List<FriendProgress>();
            for (var i = 0; i < jsonArray.Length; i++)
            {
                var val = new FriendProgress();
                val.ReadFromJson(jsonArray[i]);
                Friends.Add(val);
            }
        }
    }

    public class FriendsProgress
    {
        public System.String Id;
        public System.Int32 season;
        public System.Int32 level;

        private const string ID_KEY = "id";
        private const string SEASON_KEY = "season";
        private const string LEVEL_KEY = "level";

        public FriendsProgress()
        {

        }

        /// <summary>
        /// The collection initializer calls Add on the new object's existing fields collection once
        /// per pair, the same as three fields.Add calls.
        /// </summary>
        public JSON ToJsonObject()
        {
            return new JSON
            {
                fields = { { ID_KEY, Id }, { SEASON_KEY, season }, { LEVEL_KEY, level } }
            };
        }

        public void ReadFromJson(JSON jsonObject)
        {
            Id = jsonObject.ToString(ID_KEY);
            season = jsonObject.ToInt(SEASON_KEY);
            level = jsonObject.ToInt(LEVEL_KEY);
        }
    }

    public class SocialDataContainer
    {
        public System.Collections.Generic.List<SocialProfile> AppFriends;

        private const string APP_FRIENDS = "app_friends";

        public SocialDataContainer()
        {
            AppFriends = new System.Collections.Generic.List<SocialProfile>();
        }

        public JSON ToJsonObject()
        {
            JSON result = new JSON();
            var jsonArray = new JSON[AppFriends.Count];
            for (var i = 0; i < jsonArray.Length; i++)
            {
                jsonArray[i] = AppFriends[i].ToJsonObject();
            }
            result.fields.Add(APP_FRIENDS, jsonArray);
            return result;
        }

        /// <summary>
        /// Appends to AppFriends, which the constructor creates empty, so reading into a used
        /// container keeps the earlier friends.
        /// </summary>
        public void ReadFromJson(JSON jsonObject)
        {
            var jsonArray = jsonObject.ToArray<JSON>(APP_FRIENDS);
            for (var i = 0; i < jsonArray.Length; i++)
            {
                var friend = new SocialProfile();
                friend.ReadFromJson(jsonArray[i]);
                AppFriends.Add(friend);
            }
        }
    }
}
