/*
 * Parses the server's version-check reply. The two version numbers are read only when the success
 * flag is true; otherwise they keep their default of 0.
 */
using JsonObject;

namespace VersionChecking
{
    public class VersionCheckResponse
    {
        public readonly int StableVersion;
        public readonly int ForceVersion;

        public readonly bool IsSuccess;

        public VersionCheckResponse(string text)
        {
            var response = new JSON(text);
            IsSuccess = response.ToBoolean("success");
            if (!IsSuccess) return;

            var data = response.ToJSON("data");

            StableVersion = data.ToInt("stable");
            ForceVersion = data.ToInt("force");
        }
    }
}
