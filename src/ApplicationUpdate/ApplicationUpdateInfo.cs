/*
 * Builds one update description from the response's data object. It reads the id, platform and
 * version strings, and passes the nested "changes" object to ApplicationUpdateChangesInfo for the
 * per-language texts.
 */
using JsonObject;

namespace ApplicationUpdate
{
    public class ApplicationUpdateInfo
    {
        private const string ID_KEY = "_id";
        private const string PLATFORM_KEY = "platform";
        private const string VERSION_KEY = "version";
        private const string CHANGES_KEY = "changes";

        public string Id;
        public string Platform;
        public string Version;
        public ApplicationUpdateChangesInfo Changes;

        public ApplicationUpdateInfo(JSON json)
        {
            Id = json.ToString(ID_KEY);
            Platform = json.ToString(PLATFORM_KEY);
            Version = json.ToString(VERSION_KEY);

            Changes = new ApplicationUpdateChangesInfo(json.ToJSON(CHANGES_KEY));
        }
    }
}
