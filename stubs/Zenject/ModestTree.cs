// Stands in for the ModestTree helper namespaces that ship with Zenject.
// Our code only imports ModestTree (nothing is called from it) and takes PreserveAttribute, the base of the
// project's [Inject]/[PostInject] attributes, from ModestTree.Util.
namespace ModestTree
{
}

namespace ModestTree.Util
{
    /// <summary>
    /// Marks members that a code stripper must keep. The container finds the injection attributes that derive from it.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.All, Inherited = false)]
    public class PreserveAttribute : System.Attribute
    {
    }
}
