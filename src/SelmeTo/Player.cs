/*
 * Reads only the session number, because the base method is not called and the inherited
 * levels_complete data is not read.
 */
using SelmeTo.JsonObject;

namespace SelmeTo
{
    public class Player : BaseLevelsContainer
    {
        private const string SESSION_KEY = "session";
        public long Session;

        public override void ReadFromJson(JSON jsonObject)
        {
            Session = jsonObject.ToLong(SESSION_KEY);
        }
    }
}
