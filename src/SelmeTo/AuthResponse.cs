/*
 * Parses an authentication reply: first the success flag through the base class, then the nested
 * data object that holds the player.
 */
using SelmeTo.JsonObject;

namespace SelmeTo
{
    public class AuthResponse : ServerResponse
    {
        private const string DATA_KEY = "data";
        public readonly AuthResponseData Data = new AuthResponseData();

        public override void ReadFromJson(JSON jsonObject)
        {
            base.ReadFromJson(jsonObject);
            Data.ReadFromJson(jsonObject.ToJSON(DATA_KEY));
        }
    }
}
