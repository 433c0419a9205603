/*
 * Holds the free-moves check time and attempt count, and converts them to and from a JSON object
 * under two fixed keys.
 */
using System;
using JsonObject;

namespace Game.FreeMoves
{
    public class FreeMovesData
    {
        private const string CHECK_TIME_KEY    = "CheckTime";
        private const string ATTEMPTS_COUNT_KEY = "AttemptsCount";

        public DateTime CheckTime;
        public int AttemptsCount;

        public FreeMovesData()
        {
            // A fresh record starts at the current time with zero attempts.
            CheckTime = DateTime.Now;
        }

        public FreeMovesData(JSON json)
        {
            // DateTime.Parse reads the stored text using the current culture.
            CheckTime = DateTime.Parse(json.ToString(CHECK_TIME_KEY));
            AttemptsCount = json.ToInt(ATTEMPTS_COUNT_KEY);
        }

        public JSON ToJsonObject()
        {
            return new JSON
            {
                fields =
                {
                    { CHECK_TIME_KEY, CheckTime },
                    { ATTEMPTS_COUNT_KEY, AttemptsCount },
                }
            };
        }
    }
}
