/*
 * Declares a parameterless delegate that returns a string, and an enumeration of named log
 * contexts.
 */
namespace Mitaro
{
	public delegate string LogActionDelegate();
	
    public enum LogContext
    {
        Default,
        MainAnalytics,
        FBAnalytics,
        AppsFlyer,
        UnityAds,
        OpenIAB,
        Social,
        Game,
        History,
        Offers,
        Metaworld,
        GPG,
        NorneRioAnalytics,
    }
}
