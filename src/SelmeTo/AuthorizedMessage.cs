/*
 * Adds the session number to the base JSON; SelmeToServer treats a zero session as not authorized.
 */
using JsonObject;

namespace SelmeTo
{
    public class AuthorizedMessage : BaseServerMessage
    {
        private const string SESSION_KEY = "session";

        public long Session;

        public AuthorizedMessage()
        {
        }

        public override JSON ToJson()
        {
            JSON json = base.ToJson();
            json.fields.Add(SESSION_KEY, Session);
            return json;
        }
    }
}
