// Stand-ins for third-party namespaces that the game only imports (`using X;`) and takes no type from:
// I2 Localization, Smart Localization, Master Audio, Prime31, Odin Inspector, RSG Promise, Google
// Analytics v4. A namespace of a referenced assembly exists only through a type it holds, so each one
// holds an internal placeholder that nothing uses. (Facebook.MiniJSON is in stubs/Facebook; the tk2d
// helper's tk2dRuntime.TileMap is in stubs/tk2d.)
namespace I2.Loc
{
    internal static class ImportOnlyPlaceholder
    {
    }
}

namespace SmartLocalization
{
    internal static class ImportOnlyPlaceholder
    {
    }
}

namespace DarkTonic.MasterAudio
{
    internal static class ImportOnlyPlaceholder
    {
    }
}

namespace Prime31
{
    internal static class ImportOnlyPlaceholder
    {
    }
}

namespace Sirenix.OdinInspector
{
    internal static class ImportOnlyPlaceholder
    {
    }
}

namespace RSG
{
    internal static class ImportOnlyPlaceholder
    {
    }
}

namespace GoogleAnalyticsV4
{
    internal static class ImportOnlyPlaceholder
    {
    }
}
