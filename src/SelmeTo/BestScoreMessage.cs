/*
 * Request for friends' best scores on one season and level, built with the current session by
 * SelmeToServer.GetBestFriendsImpl.
 */
using JsonObject;

namespace SelmeTo
{
    public class BestScoreMessage : AuthorizedMessage
    {
        public readonly BestScoreMessageParams Params = new BestScoreMessageParams();

        public BestScoreMessage()
        {
            Method = "friends/get_best_friends";
        }

        public override JSON ToJson()
        {
            JSON json = base.ToJson();
            json.fields.Add(PARAMS_KEY, Params.ToJsonObject());
            return json;
        }

        /// <summary>
        /// Copies only level and season from the request data; Ppid and Type in the params keep
        /// their current values, null by default.
        /// </summary>
        public void PrepareMessage(BestScoreRequestData data)
        {
            Params.Level = data.Level;
            Params.Season = data.Season;
        }
    }

    public class BestScoreMessageParams
    {
        private const string LEVEL_KEY = "level";
        private const string SEASON_KEY = "season";
        private const string PPID_KEY = "ppid";
        private const string TYPE_KEY = "type";
        private const string GET_ALL_KEY = "get_all";

        public int Level;
        public string Ppid;
        public int Season;
        public string Type;

        public BestScoreMessageParams()
        {
        }

        /// <summary>
        /// get_all is always written as true, whatever the fields hold; unset Ppid and Type are
        /// still written under their keys.
        /// </summary>
        public JSON ToJsonObject()
        {
            return new JSON
            {
                fields =
                {
                    {LEVEL_KEY, Level},
                    {SEASON_KEY, Season},
                    {PPID_KEY, Ppid},
                    {TYPE_KEY, Type},
                    {GET_ALL_KEY, true}
                }
            };
        }
    }
}
