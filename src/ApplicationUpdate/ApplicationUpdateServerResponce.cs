/*
 * Unwraps the top-level "data" object of a server reply and parses it as an ApplicationUpdateInfo.
 */
using JsonObject;

namespace ApplicationUpdate {
    public class ApplicationUpdateServerResponce {
        private const string DATA_KEY = "data";

        public ApplicationUpdateInfo UpdateInfo;

        public ApplicationUpdateServerResponce(JSON json) {
            UpdateInfo = new ApplicationUpdateInfo(json.ToJSON(DATA_KEY));
        }
    }
}
