/*
 * Saved login pair of access token and user id, read from and written to JSON under the keys
 * access_token and user_id.
 */
using JsonObject;

namespace Social.Integration
{
	public class BaseAuthData
	{
		private const string TOKEN = "access_token",ID="user_id";
		public string access_token;
		public string user_id;
		public BaseAuthData()
		{
		}

		public void ReadFromJson(JSON json)
		{
			this.access_token=json.ToString(TOKEN);
			this.user_id=json.ToString(ID);
		}

		public JSON GetJson()
		{
			return new JSON {fields={{TOKEN,access_token},{ID,user_id}}};
		}
	}
}
