/*
 * Holds the persisted free-move state, a check time and an attempts count, and converts it to and
 * from a JSON object under fixed keys.
 */
using System;
using JsonObject;

namespace Mitaro.TreasureHunters.Game.FreeMoves
{
    public class FreeMovesData
    {
        private const string CHECK_TIME_KEY = "CheckTime";
        private const string ATTEMPTS_COUNT_KEY = "AttemptsCount";
        
        public DateTime CheckTime;
        public int AttemptsCount;

        public FreeMovesData()
        {
            CheckTime = DateTime.Now;
        }

        public FreeMovesData(JSON json)
        {
            // The check time comes back as a string for DateTime.Parse, and a malformed value
            // makes Parse throw.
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
                    { ATTEMPTS_COUNT_KEY, AttemptsCount }
                }
            };
        }
    }
}
