/// <summary>
/// Categories for log output; Default is 0.
/// </summary>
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
    Analytics,
    SelmeToServer,
    SocialNetworks,
    Purchasing,
    Windows,
}

/// <summary>
/// Parameterless delegate returning a string.
/// </summary>
public delegate string LogActionDelegate();
