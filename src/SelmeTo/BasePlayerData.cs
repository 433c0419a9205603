/*
 * Reads the player's synced state from a server JSON object. It takes the completed levels through
 * the base class, the coin count and three booster counts. It also takes the pending request and
 * response mail and the timestamps of countdown-requested lives keyed by string.
 */
using System;
using System.Collections.Generic;
using SelmeTo.JsonObject;

namespace SelmeTo
{
    public class BasePlayerData : BaseLevelsContainer
    {
        private const string REQUESTS = "requests";
        private const string RESPONSES = "responses";
        private const string COUNTDOWN_REQUESTED_LIVES = "countdown_sent_lives";

        public int Coins;
        public int Mixers;
        public int Singles;
        public int Lines;
        public readonly Dictionary<string, DateTime> CountdownRequestedLives = new Dictionary<string, DateTime>();

        public readonly SocialMailData Requests = new SocialMailData();
        public readonly ResponseSocialMailData Responses = new ResponseSocialMailData();

        public override void ReadFromJson(JSON jsonObject)
        {
            base.ReadFromJson(jsonObject);
            Coins = jsonObject.ToInt("coins");
            // Booster counts sit under "boosters" with their own key names: pot fills Mixers, wand
            // fills Singles and hat fills Lines.
            var boosters = jsonObject.ToJSON("boosters");
            Mixers = boosters.ToInt("pot");
            Singles = boosters.ToInt("wand");
            Lines = boosters.ToInt("hat");
            Requests.ReadFromJson(jsonObject.ToJSON(REQUESTS));
            Responses.ReadFromJson(jsonObject.ToJSON(RESPONSES));
            
            // The countdown section is optional and is read only when the key exists and its value
            // is a JSON object; otherwise the dictionary is left as it was.
            if (jsonObject.fields.ContainsKey(COUNTDOWN_REQUESTED_LIVES))
            {
                object obj = jsonObject.fields[COUNTDOWN_REQUESTED_LIVES];
                var sentLivesContainer = obj as JSON;

                if (sentLivesContainer != null)
                {
                    foreach (var pair in sentLivesContainer.fields)
                    {
                        long unixTimeStamp;
                        // Each value is parsed from its string form as a Unix timestamp, and
                        // entries that do not parse are dropped.
                        if (long.TryParse(pair.Value.ToString(), out unixTimeStamp))
                        {
                            CountdownRequestedLives.Add(pair.Key, SyncResponse.UnixTimeStampToDateTime(unixTimeStamp));
                        }
                    }
                }
            }
        }
    }
}
