// Stands in for the Unity engine's namespaces that the game imports with `using` but takes no type from:
// UnityEditor (editor scripting), UnityEngine.Networking, UnityEngine.Rendering, UnityEngine.Serialization.
// A namespace of a referenced assembly exists only through a type it holds, so each holds an internal
// placeholder that nothing uses.
namespace UnityEditor
{
    internal static class ImportOnlyPlaceholder
    {
    }
}

namespace UnityEngine.Networking
{
    internal static class ImportOnlyPlaceholder
    {
    }
}

namespace UnityEngine.Rendering
{
    internal static class ImportOnlyPlaceholder
    {
    }
}

namespace UnityEngine.Serialization
{
    internal static class ImportOnlyPlaceholder
    {
    }
}
