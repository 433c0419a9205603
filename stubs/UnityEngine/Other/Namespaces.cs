// Stands in for the Unity engine's namespaces that the game imports with `using` but takes no type from:
// UnityEditor (editor scripting), UnityEngine.Networking, UnityEngine.Rendering, UnityEngine.Serialization.
// Empty declarations are enough for the imports to resolve.
namespace UnityEditor
{
}

namespace UnityEngine.Networking
{
}

namespace UnityEngine.Rendering
{
}

namespace UnityEngine.Serialization
{
}
