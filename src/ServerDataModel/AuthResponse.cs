/*
 * Parses the authentication response: the base class reads the success flag, then the "data"
 * object is handed to AuthResponseData, which reads the player from it.
 */
using JsonObject;

namespace ServerDataModel
{
    public class AuthResponse : BaseServerResponse
    {
        public AuthResponseData data;
        private const string DATA_KEY = "data";

        public AuthResponse()
            : base()
        {
            data = new AuthResponseData();
        }

        public override void ReadFromJson(JSON jsonObject)
        {
            base.ReadFromJson(jsonObject);
            data.ReadFromJson(jsonObject.ToJSON(DATA_KEY));
        }

    }
}
