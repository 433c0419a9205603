/*
 * Builds the JSON body for the version check: the method name, a null ppid field, and a params
 * object holding the platform enum's name in lower case. Serialize builds a new object on each
 * call and returns it as a string.
 */
using Configs;
using JsonObject;
using Utils.Extensions;

namespace VersionChecking
{
    public class VersionCheckRequest
    {
        private readonly Platform _platform;

        private const string METHOD = "data/check_version";

        public VersionCheckRequest(Platform platform)
        {
            _platform = platform;
        }

        public string Serialize()
        {
            var dataJson = new JSON();
            dataJson.fields.Add("method", METHOD);
            dataJson.fields.Add("ppid", null);

            var paramsJson = new JSON();
            var platform = _platform.FastToString().ToLower();
            paramsJson.fields.Add("platform", platform);

            dataJson.fields.Add("params", paramsJson);

            return dataJson.serialized;
        }
    }
}
