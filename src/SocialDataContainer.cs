/*
 * Keeps the app friends as SocialProfile objects and writes or reads them as a JSON array under a
 * single key.
 */
using UnityEngine;
using System.Collections.Generic;

public class SocialDataContainer
{
	private const string APP_FRIENDS = "app_friends";

	public List<SocialProfile> AppFriends;

	public SocialDataContainer ()
	{
		AppFriends = new List<SocialProfile> ();
	}

	public JsonObject.JSON ToJsonObject ()
	{
		JsonObject.JSON result = new JsonObject.JSON ();

		JsonObject.JSON[] appFriends = new JsonObject.JSON[this.AppFriends.Count];

		for (int i = 0; i < appFriends.Length; i++)
			appFriends[i] = AppFriends[i].ToJsonObject();

		result.fields.Add (APP_FRIENDS, appFriends);

		return result;
	}

	public void ReadFromJson (JsonObject.JSON jsonObject)
	{
		JsonObject.JSON[] appFriends = jsonObject.ToArray<JsonObject.JSON> (APP_FRIENDS);
		// Reading appends to AppFriends without clearing it, so two reads into one instance
		// duplicate every friend.
		for (int i = 0; i < appFriends.Length; i++)
		{
			SocialProfile profile = new SocialProfile();
			profile.ReadFromJson(appFriends[i]);
			AppFriends.Add(profile);
		}
	}
}
