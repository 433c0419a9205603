/*
 * Holds a season's paywall level state: the attempt count, the next-attempt value and a success
 * flag. They are read from and written to JSON under the same three keys.
 */
using SelmeTo.JsonObject;

namespace SelmeTo
{
    public class PaywallLevel
    {
        private const string ATTEMPTS_KEY = "attempts";
        private const string NEXT_ATTEMPT_KEY = "next_attempt";
        private const string SUCCESS_KEY = "success";
        public int Attempts;
        public int NextAttempt;
        public bool Success;

        public void ReadFromJson(JSON jsonObject)
        {
            Attempts = jsonObject.ToInt(ATTEMPTS_KEY);
            NextAttempt = jsonObject.ToInt(NEXT_ATTEMPT_KEY);
            Success = jsonObject.ToBoolean(SUCCESS_KEY);
        }

        public JSON ToJsonObject()
        {
            // Writes the same keys that ReadFromJson reads, so the object can be read back
            // unchanged.
            return new JSON
            {
                fields =
                {
                    {ATTEMPTS_KEY, Attempts},
                    {NEXT_ATTEMPT_KEY, NextAttempt},
                    {SUCCESS_KEY, Success}
                }
            };
        }
    }
}
