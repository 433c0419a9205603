/*
 * Returns the picture reference for a social wall post about a level, a championship or a season,
 * or for an invite post for OK. For the VK type the getters return stored identifiers. For other
 * types they fill a path template with a network prefix and a variant or season number. Each
 * getter first sets the static SocialLang from the network type, and GetSocialPrefix reads it
 * back, so that order matters.
 */
using Db;
using UnityEngine;

public partial class PostWallPictures
{
    /// <summary>
    /// Slot {0} in these templates takes the prefix from GetSocialPrefix, and slot {1} takes a
    /// variant number or the season index.
    /// </summary>
    private const string LEVEL_COMPLETE = "https://assets.example/test/assets/social/{0}/level_complete/{1}.png";
	private const string LEVEL_COMPLETE_VK = "photo-121900546_416653962";

	private const string LEVEL_CHAMPION = "https://assets.example/test/assets/social/{0}/level_champion/{1}.png";
	private const string CHAMPION_VK = "photo-121900546_416653967";

	private const string SEASON_COMPLETE = "https://assets.example/test/assets/social/{0}/season_complete/{1}.png";

	private const string INVITE_WALL_POST_OK = "https://media.example/treasure_hunters_static/OK_invite_wall_post.png";

	/// <summary>
	/// Indexed by season number minus one, so season 1 maps to the first entry; only the VK path
	/// reads it.
	/// </summary>
	public static string[] SEASON_COMPLETE_VK = new string[] { "photo-121900546_416654000", "photo-121900546_416653996" , "photo-121900546_416653992"
		, "photo-121900546_416653991" , "photo-121900546_416653989" , "photo-121900546_416653984" , "photo-121900546_418528700" , "photo-121900546_418528703"
		, "photo-121900546_418528704" , "photo-121900546_421970234" , "photo-121900546_421970241" , "photo-121900546_421970247" , "photo-121900546_421970255"
		, "photo-121900546_421970261" , "photo-121900546_421970263" , "photo-121900546_430694225" , "photo-121900546_430692708" , "photo-121900546_430692711"
		, "photo-121900546_430692713" , "photo-121900546_430692718" , "photo-121900546_430692720" , "photo-121900546_430692724" , "photo-121900546_430692725"
		, "photo-121900546_430692731" , "photo-121900546_456239028" , "photo-121900546_456239029", "photo-121900546_456239030", "photo-121900546_456239031", "photo-121900546_456239032"
		, "photo-121900546_456239033", "photo-121900546_456239034", "photo-121900546_456239035",	"photo-121900546_456239036", "photo-121900546_456239037", "photo-121900546_456239038"
		, "photo-121900546_456239065", "photo-121900546_456239041", "photo-121900546_456239066",	"photo-121900546_456239042", "photo-121900546_456239061", "photo-121900546_456239062"
		,"photo-121900546_456239063","photo-121900546_456239064","photo-121900546_456239085","photo-121900546_456239086","photo-121900546_456239087", "photo-121900546_456239090"
		,"photo-121900546_456239088",	"photo-121900546_456239089",	"photo-121900546_456239094",	"photo-121900546_456239095"
	};

	/// <summary>
	/// Shared static state: every Get*Picture call overwrites it, and GetSocialPrefix maps it to a
	/// prefix.
	/// </summary>
	public static string SocialLang = "ru";

	public PostWallPictures()
	{
	}

	public static void Init()
	{
	}

	private static string GetSocialPrefix()
	{
		// Only "ru" gives "ok"; any other value, including the "eng" that the getters set, gives
		// "fb".
		return (SocialLang == "ru") ? "ok" : "fb";
	}

	/// <summary>
	/// Unlike GetSocialPrefix, this maps the type directly; types without a case give an empty
	/// string.
	/// </summary>
	private static string GetSocialNetworkPrefix(Social.SocialNetworkType type)
	{
		switch (type)
		{
			case Social.SocialNetworkType.Facebook:
				return "fb";
			case Social.SocialNetworkType.OK:
				return "ok";
			case Social.SocialNetworkType.VK:
				return "vk";
		}

		return string.Empty;
	}

	public static string GetLevelCompleteCommonPicture(Social.SocialNetworkType type)
	{
		// VK and OK both set "ru", while Facebook and other types set "eng". Example: Facebook
		// gives "eng", so the template is filled with "fb" and variant 1.
		SocialLang = (type == Social.SocialNetworkType.VK || type == Social.SocialNetworkType.OK) ? "ru" : "eng";

		if (type == Social.SocialNetworkType.VK)
		{
			return LEVEL_COMPLETE_VK;
		}

		int varIndex = 1;

		return string.Format(LEVEL_COMPLETE, GetSocialPrefix(), varIndex);
	}

	public static string GetLevelChampionPicture(Social.SocialNetworkType type)
	{
		SocialLang = (type == Social.SocialNetworkType.VK || type == Social.SocialNetworkType.OK) ? "ru" : "eng";

		if (type == Social.SocialNetworkType.VK)
		{
			return CHAMPION_VK;
		}

		int varIndex = 1;

		return string.Format(LEVEL_CHAMPION, GetSocialPrefix(), varIndex);
	}

	/// <summary>
	/// seasonIndex counts from 1 on the VK path; other networks put it straight into the template,
	/// so season 3 fills {1} with 3.
	/// </summary>
	public static string GetSeasonCompletePicture(Social.SocialNetworkType type, int seasonIndex)
	{
		SocialLang = (type == Social.SocialNetworkType.VK || type == Social.SocialNetworkType.OK) ? "ru" : "eng";

		if (type == Social.SocialNetworkType.VK)
		{
			return SEASON_COMPLETE_VK[seasonIndex - 1];
		}

		// Logs the same path that is returned below.
		Log.Info(string.Format(SEASON_COMPLETE, GetSocialPrefix(), seasonIndex), LogContext.Default);

		return string.Format(SEASON_COMPLETE, GetSocialPrefix(), seasonIndex);
	}

	//Wall post inviting for OK
	public static string GetWallPostPictureForOK()
	{
		return INVITE_WALL_POST_OK;
	}
}
