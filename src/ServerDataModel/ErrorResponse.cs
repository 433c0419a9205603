/*
 * Parses an error reply: after the success flag, the "error" object gives a message and a numeric
 * id read from "error_id".
 */
using JsonObject;

namespace ServerDataModel
{
    public class ErrorResponse : BaseServerResponse
    {
        public ErrorData error;
        private const string ERROR_CODE = "error";

        public ErrorResponse()
            : base()
        {
            error = new ErrorData();
        }

        public override void ReadFromJson(JSON jsonObject)
        {
            base.ReadFromJson(jsonObject);
            error.ReadFromJson(jsonObject.ToJSON(ERROR_CODE));
        }
    }

    public class ErrorData
    {
        public string message;
        public int id;
        private const string MESSAGE_KEY = "message";
        private const string ID_KEY = "error_id";

        public ErrorData()
        {
        }

        public void ReadFromJson(JSON jsonObject)
        {
            message = jsonObject.ToString(MESSAGE_KEY);
            id = jsonObject.ToInt(ID_KEY);
        }

        public bool IsEmpty()
        {
            // True only when both parts are absent, that is a null or empty message and id 0; a
            // message "" with id 5 counts as not empty.
            return string.IsNullOrEmpty(message) && id == 0;
        }
    }
}
