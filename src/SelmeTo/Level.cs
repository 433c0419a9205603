/*
 * Holds one level's attempts, score, stars and wins. They are read from and written to a flat JSON
 * object under the same four keys, so an object written here reads back to the same values.
 */
using SelmeTo.JsonObject;

namespace SelmeTo
{
    public class Level
    {
        private const string ATTEMPTS_KEY = "attempts";
        private const string SCORE_KEY = "score";
        private const string STARS_KEY = "stars";
        private const string WINS_KEY = "wins";
        public int Attempts;
        public int Score;
        public int Stars;
        public int Wins;

        public void ReadFromJson(JSON jsonObject)
        {
            Attempts = jsonObject.ToInt(ATTEMPTS_KEY);
            Score = jsonObject.ToInt(SCORE_KEY);
            Stars = jsonObject.ToInt(STARS_KEY);
            Wins = jsonObject.ToInt(WINS_KEY);
        }

        public JSON ToJsonObject()
        {
            // Builds the output by adding the four values to the fields collection of a new JSON
            // object through a collection initializer.
            return new JSON
            {
                fields =
                {
                    {ATTEMPTS_KEY, Attempts},
                    {SCORE_KEY, Score},
                    {STARS_KEY, Stars},
                    {WINS_KEY,  Wins}
                }
            };
        }
    }
}
