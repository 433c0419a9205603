/*
 * Holds one user's id and score and converts them to and from a JSON object with fixed field keys.
 */
using UnityEngine;

public class FriendsLevelInfo
{
	private const string UID_KEY = "Uid";
	private const string SCORE_KEY = "Score";

	public string Uid;
	public int Score;

	public FriendsLevelInfo()
	{

	}

	public void ReadFromJson (JsonObject.JSON jsonObject)
	{
		this.Uid = jsonObject.ToString (UID_KEY);
		this.Score = jsonObject.ToInt (SCORE_KEY);
	}

	public JsonObject.JSON ToJsonObject ()
	{
		JsonObject.JSON result = new JsonObject.JSON ();
		// Write keys match the ones ReadFromJson looks up, so output reads back into equal values.
		result.fields.Add (UID_KEY, Uid);
		result.fields.Add (SCORE_KEY, Score);
		return result;
	}

}
