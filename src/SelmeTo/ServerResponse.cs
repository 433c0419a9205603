/*
 * Base class for server replies that reads the success flag, which the derived replies here parse
 * first through base.ReadFromJson.
 */
using SelmeTo.JsonObject;

namespace SelmeTo
{
    public class ServerResponse
    {
        private const string SUCCESS_KEY = "success";
        public bool Success;

        public virtual void ReadFromJson(JSON jsonObject)
        {
            Success = jsonObject.ToBoolean(SUCCESS_KEY);
        }
    }
}
