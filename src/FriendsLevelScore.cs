/*
 * Maps friends' level progress to and from JSON. A FriendsLevelScore carries a season, a level and
 * a list of FriendProgress entries, and each entry handles its own level, score and nested
 * profile. GetMiniTopPersonData turns the loaded list into display entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class FriendProgress
{
	private const string PROFILE_KEY = "profile";
	private const string LEVEL_KEY = "Level";
	private const string SCORE_KEY = "Score";

	public SocialProfile profile;
	public int Level;
	public int Score;

	public FriendProgress ()
	{

	}

	public JsonObject.JSON ToJsonObject ()
	{
		JsonObject.JSON result = new JsonObject.JSON ();
		result.fields.Add (LEVEL_KEY, Level);
		result.fields.Add (SCORE_KEY, Score);
		// The profile key is only written when a profile is set, so output for an entry without
		// one lacks that key.
		if (profile != null)
		{
			result.fields.Add (PROFILE_KEY, profile.ToJsonObject());
		}
		return result;
	}

	public void ReadFromJson (JsonObject.JSON jsonObject)
	{
		Level = jsonObject.ToInt (LEVEL_KEY);
		Score = jsonObject.ToInt(SCORE_KEY);
		// Reading always builds a new profile from the nested object, even though writing may have
		// skipped it, so the two directions are not symmetric.
		profile = new SocialProfile ();
		profile.ReadFromJson (jsonObject.ToJSON (PROFILE_KEY));
	}
}


public class FriendsLevelScore
{
	private const string SEASON_KEY = "Season";
	private const string LEVEL_KEY = "Level";
	private const string FRIENDS_KEY = "Friends";

	public int Season;
	public int Level;
	public List<FriendProgress> Friends;

	public FriendsLevelScore ()
	{
	}

	public JsonObject.JSON ToJsonObject ()
	{
		JsonObject.JSON result = new JsonObject.JSON ();
		result.fields.Add (SEASON_KEY, Season);
		result.fields.Add (LEVEL_KEY, Level);
		// Friends must be non-null here; the array has one slot per list entry and keeps its
		// order.
		JsonObject.JSON[] friends = new JsonObject.JSON[Friends.Count];
		for (int i = 0; i < friends.Length; i++)
			friends[i] = Friends[i].ToJsonObject();
		result.fields.Add (FRIENDS_KEY, friends);
		return result;
	}

	public void ReadFromJson (JsonObject.JSON jsonObject)
	{
		Season = jsonObject.ToInt (SEASON_KEY);
		Level = jsonObject.ToInt (LEVEL_KEY);
		JsonObject.JSON[] friends = jsonObject.ToArray<JsonObject.JSON> (FRIENDS_KEY);
		// Each read replaces the list rather than appending to it.
		Friends = new List<FriendProgress> ();
		for (int i = 0; i < friends.Length; i++)
		{
			FriendProgress friendProgress = new FriendProgress ();
			friendProgress.ReadFromJson (friends[i]);
			Friends.Add (friendProgress);
		}
	}

	public List<MiniTopPersonData> GetMiniTopPersonData ()
	{
		List<MiniTopPersonData> result = new List<MiniTopPersonData> ();
		foreach (FriendProgress fp in Friends)
		{
			// Null entries are skipped, so the result can be shorter than Friends.
			if (fp != null)
			{
				MiniTopPersonData miniPerson = new MiniTopPersonData ();
				miniPerson.InitWithFriendProgress (fp);
				result.Add (miniPerson);
			}
		}
		return result;
	}
}
