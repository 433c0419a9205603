/*
 * Root of the server messages: it writes method and ppid, and each subclass calls it and then adds
 * its own fields to the result.
 */
using JsonObject;

namespace SelmeTo
{
    public class BaseServerMessage
    {
        protected const string PARAMS_KEY = "params";

        private const string METHOD_KEY = "method";
        private const string PPID_KEY = "ppid";

        public string Method;
        public string Ppid;

        public BaseServerMessage()
        {
        }

        public virtual JSON ToJson()
        {
            return new JSON
            {
                fields =
                {
                    {METHOD_KEY, Method},
                    {PPID_KEY, Ppid},
                }
            };
        }

        /// <summary>
        /// Calls the virtual ToJson, so the session and params fields a subclass adds are included
        /// in the string.
        /// </summary>
        public virtual string ToJsonString()
        {
            return ToJson().serialized;
        }
    }
}
