/// <summary>
/// Pairs a social profile with a completion flag, which defaults to false.
/// </summary>
public class SocialProfileData
{
	public Social.SocialProfile SocialProfile;
	public bool IsCompleted;

	public SocialProfileData(Social.SocialProfile profile, bool isCompleted = false)
	{
		IsCompleted = isCompleted;
		SocialProfile = profile;
	}
}
