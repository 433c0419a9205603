/*
 * Tells whether a Platform is mobile: only Android and iOS are; every other value is not.
 */
namespace Configs
{
    public static class PlatformExtensions
    {
        public static bool IsMobile(this Platform platform)
        {
            return platform == Platform.Android || platform == Platform.Ios;
        }
    }
}
