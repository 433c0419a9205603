/*
 * Parses an error reply: first the success flag through the base class, then the nested error
 * object into ErrorData.
 */
using SelmeTo.JsonObject;

namespace SelmeTo
{
    public class ErrorResponse : ServerResponse
    {
        private const string ERROR_CODE = "error";
        public readonly ErrorData Error = new ErrorData();

        public override void ReadFromJson(JSON jsonObject)
        {
            base.ReadFromJson(jsonObject);
            Error.ReadFromJson(jsonObject.ToJSON(ERROR_CODE));
        }
    }
}
