// Stands in for the Unity engine's social platform front end (UnityEngine.Social) and its namespace
// UnityEngine.SocialPlatforms, which the game imports without taking a type from it.
// No platform is signed in here, so there is no achievements screen to show: ShowAchievementsUI only logs the request.
namespace UnityEngine
{
    public static class Social
    {
        public static void ShowAchievementsUI()
        {
            Debug.Log("Social.ShowAchievementsUI: no social platform, no achievements UI");
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    internal static class ImportOnlyPlaceholder
    {
    }
}
