/*
 * Holds one level's statistics as five integers: attempts, not_finishing, score, stars and wins.
 * ReadFromJson and ToJsonObject use the same five keys, so a Level written out and parsed again
 * keeps its values.
 */
using JsonObject;
using UnityEngine;

namespace ServerDataModel
{
    public class Level
    {
        public int attempts;
        public int not_finishing;
        public int score;
        public int stars;
        public int wins;
        private const string ATTEMPTS_KEY = "attempts";
        private const string NOT_FINISHING_KEY = "not_finishing";
        private const string SCORE_KEY = "score";
        private const string STARS_KEY = "stars";
        private const string WINS_KEY = "wins";

        public Level()
        {
        }

        public void ReadFromJson(JSON jsonObject)
        {
            attempts = jsonObject.ToInt(ATTEMPTS_KEY);
            not_finishing = jsonObject.ToInt(NOT_FINISHING_KEY);
            score = jsonObject.ToInt(SCORE_KEY);
            stars = jsonObject.ToInt(STARS_KEY);
            wins = jsonObject.ToInt(WINS_KEY);
        }

        public JSON ToJsonObject()
        {
            // Season.ToJsonObject calls this for each entry of its level map.
            JSON data = new JSON
            {
                fields =
                {
                    {ATTEMPTS_KEY, attempts},
                    {NOT_FINISHING_KEY, not_finishing},
                    {SCORE_KEY, score},
                    {STARS_KEY, stars},
                    {WINS_KEY, wins}
                }
            };
            return data;
        }
    }
}
