/*
 * Friend request record made of a target id and a last-request time, serialized to and from JSON
 * under fixed keys. LastTime is kept as plain text and is not parsed here; TIME_PATTERN is a
 * public date-time format running from year to seconds.
 */
using JsonObject;

namespace ViralDataModel
{
    public class FriendRequestData
    {
        public const string TIME_PATTERN = "yyyy.MM.dd HH:mm:ss";

        private const string ID_KEY = "Id";
        private const string LASTTIME_KEY = "LastTime";
        public string Id;
        public string LastTime;
        
        public FriendRequestData()
        {
        }

        public void ReadFromJsonObject(JSON jsonObject)
        {
            Id = jsonObject.ToString(ID_KEY);
            LastTime = jsonObject.ToString(LASTTIME_KEY);
        }

        public string ToJsonString()
        {
            JSON json = new JSON();
            
            json.fields.Add(ID_KEY, Id);
            json.fields.Add(LASTTIME_KEY, LastTime);
            
            return json.serialized;
        }
    }
}
