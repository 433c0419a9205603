// The rewrite's build settings (no file of the project held them), written from their callers. They read the
// same settings assets the primary reads (AppConfig for the version, revision and developer mode, ServerConfig for
// the sync switch), so both versions of the program agree on them.
using App;
using UnityEngine;

namespace Configs
{
    public static class Config
    {
        private static AppConfig _appConfig;
        private static ServerConfig _serverConfig;

        public static Platform Platform
        {
            get
            {
                switch (Application.platform)
                {
                    case RuntimePlatform.Android:
                        return Platform.Android;
                    case RuntimePlatform.IPhonePlayer:
                        return Platform.Ios;
                    default:
                        return Platform.Gameroom;
                }
            }
        }

        public static bool IsEditor
        {
            get { return Application.isEditor; }
        }

        public static bool IsLoggingEnabled
        {
            get { return AppConfig.IsDeveloperMode; }
        }

        public static bool IsDevelopmentPanelEnabled
        {
            get { return AppConfig.IsDeveloperMode; }
        }

        public static bool IsFpsCounterEnabled
        {
            get { return AppConfig.IsDeveloperMode; }
        }

        public static bool IsSelmeToServerSyncEnabled
        {
            get { return ServerConfig.IsSyncEnable; }
        }

        private static AppConfig AppConfig
        {
            get { return _appConfig ?? (_appConfig = Resources.Load<AppConfig>("AppConfig")); }
        }

        private static ServerConfig ServerConfig
        {
            get { return _serverConfig ?? (_serverConfig = Resources.Load<ServerConfig>("ServerConfig")); }
        }

        public static class Build
        {
            public static int MobileBundleVersionCode
            {
                get { return AppConfig.BundleVersionCode; }
            }

            /// <summary>
            /// Version and version code, as the analytics events give them: "1.2.3-45".
            /// </summary>
            public static string GetSerializedVersion()
            {
                return AppConfig.BundleVersion + "-" + AppConfig.BundleVersionCode;
            }
        }

        public static class SelmeToServer
        {
            /// <summary>
            /// The game's data server takes every call (sign-in, sync, posts, best scores) at one address, the
            /// method named in the message. The tree names no address: the setting SELMETO_SERVER_URL gives it,
            /// and without it every request fails as an unknown error, as the client handles.
            /// </summary>
            public static string GetAuthUrl()
            {
                return System.Environment.GetEnvironmentVariable("SELMETO_SERVER_URL");
            }

            /// <summary>
            /// The version check ("data/check_version") goes to the same server.
            /// </summary>
            public static string GetVersionCheckingUrl()
            {
                return GetAuthUrl();
            }
        }

        public static class SocialNetworks
        {
            // The community pages, as the primary's settings and VK group windows open them.
            public const string FbGroupUrl = Constants.FB_GROUP_LINK;
            public const string OkGroupUrl = Constants.OK_GROUP_LINK;
            public const string VkOfficialGroupUrl = "http://vk.com/vkgames";
            public const string VkThGroupUrl = "https://community.example/game_group";

            /// <summary>
            /// The app credentials a network's adapter is set up with. The tree holds none (the primary's
            /// IntegrationController sets its adapters up with empty ones too), so every value is empty.
            /// </summary>
            public static global::Configs.SocialNetworks.SocialNetworkConfig GetSocialNetworkConfiguration(global::SocialNetworks.SocialNetworkId socialNetworkId)
            {
                return new global::Configs.SocialNetworks.SocialNetworkConfig
                {
                    AppId = string.Empty,
                    AppKey = string.Empty,
                    LoginPermissions = string.Empty,
                    PublicKey = string.Empty
                };
            }
        }

        public static class Market
        {
            /// <summary>
            /// The store page a new version is taken from: the primary's update links for the mobile stores, the
            /// game's Facebook app page for Gameroom.
            /// </summary>
            public static string GetUrl(Platform platform)
            {
                switch (platform)
                {
                    case Platform.Android:
                        return Constants.APP_UPDATE_ANDROID_MARKET_LINK;
                    case Platform.Ios:
                        return Constants.APP_UPDATE_IOS_MARKET_LINK;
                    default:
                        return Constants.APP_LINK_FB;
                }
            }
        }

        public static class PrivacyPolicy
        {
            /// <summary>
            /// The page the primary's settings window opens.
            /// </summary>
            public const string Url = "http://company.example/privacypolicy/en.html";
        }

        public static class Support
        {
            /// <summary>
            /// The support address of this platform, as the primary's support mail picks it (Android's also in the
            /// editor, Apple's elsewhere).
            /// </summary>
            public static string GetCurrentSupportMail()
            {
                return Application.platform == RuntimePlatform.Android || Application.isEditor
                    ? "android.support@company.example"
                    : "apple.support@company.example";
            }
        }

        public static class AssetBundles
        {
            public static class MapBackgrounds
            {
                /// <summary>
                /// Each season has its own map graphics, as the primary's seasons list shows them.
                /// </summary>
                public static int GetGraphicsSeasonNumber(int seasonNumber)
                {
                    return seasonNumber;
                }
            }
        }

        public static class Analytics
        {
            public static int Revision
            {
                get { return AppConfig.Revision; }
            }
        }
    }
}
