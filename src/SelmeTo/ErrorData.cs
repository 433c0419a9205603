/*
 * Holds server error details read from JSON.
 */
using SelmeTo.JsonObject;

namespace SelmeTo
{
    public class ErrorData
    {
        private const string MESSAGE_KEY = "message";
        private const string ID_KEY = "error_id";
        public int Id;
        public string Message;

        public void ReadFromJson(JSON jsonObject)
        {
            Message = jsonObject.ToString(MESSAGE_KEY);
            Id = jsonObject.ToInt(ID_KEY);
        }

        public bool IsEmpty()
        {
            // The error counts as empty only when the message is null or empty and the id is 0, so
            // id 5 with no message is not empty.
            return string.IsNullOrEmpty(Message) && Id == 0;
        }
    }
}
