using JsonObject;

namespace Social.Integration
{
	public class FacebookRequestResponse
	{
		public string request;
		public string[] to;
		public void ReadFromJson(string json)
		{
			JSON data = new JSON(json);
			// A non-empty "request" id in the SDK's raw result is what marks an app request as
			// sent.
			this.request = data.ToString("request");
			to = data.ToArray<string>("to");
		}
	}

	public class FacebookSocialProfile
	{
		/// <summary>
		/// Format string for dates; birthday is kept as the raw string and not parsed here.
		/// </summary>
		public const string TIME_FORMAT = "MM/dd/yyyy";
		public string first_name;
		public string last_name;
		public string name;
		public string id;
		public FacebookPicture picture;
		/// <summary>
		/// The installed.
		/// </summary>
		public bool installed;
		/// <summary>
		/// The gender.
		/// </summary>
		public string gender;

		public string birthday;

		public string city;

		public string country;

		/// <summary>
		/// Reads from json.
		/// </summary>
		/// <param name="json">Json.</param>
		public void ReadFromJson(JSON json)
		{
			name= json.ToString("name");
			id=json.ToString("id");
			installed=json.ToBoolean("installed");
			first_name = json.ToString("first_name");
			last_name = json.ToString("last_name");
			gender = json.ToString("gender");
			picture = new FacebookPicture();
			picture.ReadFromJson(json.ToJSON("picture"));
			birthday = json.ToString("birthday");
			string location = string.Empty;
			var locationJson= json.ToJSON("location");
			// City and country are set only when the location name has a comma; "Paris, France"
			// gives city "Paris" and country "France".
			if (locationJson != null)
			{
				location= locationJson.ToString("name");
				if (!string.IsNullOrEmpty(location))
				{
					var locationArr= location.Split(new char[]{','});
					if (locationArr.Length > 1)
					{
						this.city=locationArr[0].Trim();
						this.country=locationArr[1].Trim();
					}
				}
			}
		}
		
	}

	/// <summary>
	/// Facebook picture.
	/// </summary>
	public class FacebookPicture
	{
		public FacebookPictureData data;
		/// <summary>
		/// Reads from json.
		/// </summary>
		/// <param name="json">Json.</param>
		public void ReadFromJson(JSON json)
		{
			this.data = new FacebookPictureData();
			this.data.ReadFromJson(json.ToJSON("data"));
		}
	}
	/// <summary>
	/// Facebook picture data.
	/// </summary>
	public class FacebookPictureData
	{
		/// <summary>
		/// The URL.
		/// </summary>
		public string url;
		/// <summary>
		/// The is silhouette.
		/// </summary>
		public bool is_silhouette;
		/// <summary>
		/// Reads from json.
		/// </summary>
		/// <param name="json">Json.</param>
		public void ReadFromJson(JSON json)
		{
			this.url = json.ToString("url");
			this.is_silhouette = json.ToBoolean("is_silhouette");
		}
	}
	/// <summary>
	/// Facebook profile list.
	/// </summary>
	public class FacebookProfileList
	{
		/// <summary>
		/// The data.
		/// </summary>
		public FacebookSocialProfile[] data;
		/// <summary>
		/// The paging.
		/// </summary>
		public FacebookPage paging;

		public FacebookProfileList()
		{
			// Paging is created up front so ReadFromJson can fill it directly.
			this.paging = new FacebookPage();
		}
		/// <summary>
		/// Reads from json.
		/// </summary>
		/// <param name="json">Json.</param>
		public void ReadFromJson(JSON json)
		{
			paging.ReadFromJson(json.ToJSON("paging"));
			var profiles = json.ToArray<JSON>("data");
			this.data = new FacebookSocialProfile[profiles.Length];
			for (int i = 0; i < data.Length; i++)
			{
				data[i] = new FacebookSocialProfile();
				data[i].ReadFromJson(profiles[i]);
			}
		}
	}

	/// <summary>
	/// Facebook page.
	/// </summary>
	public class FacebookPage
	{
		/// <summary>
		/// The next.
		/// </summary>
		public string next;
		/// <summary>
		/// Reads from json.
		/// </summary>
		/// <param name="json">Json.</param>
		public void ReadFromJson(JSON json)
		{
			next = json.ToString("next");
		}
	}
}
