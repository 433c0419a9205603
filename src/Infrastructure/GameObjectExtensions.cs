// The game's own GameObject helper (no file of the project held it), written from its callers:
// items collect their property components with gameObject.GetInterface<IMovable>() and the like.
using UnityEngine;

public static class GameObjectExtensions
{
    /// <summary>
    /// The first component of the object that implements T; default (null) when none does.
    /// </summary>
    public static T GetInterface<T>(this GameObject gameObject) where T : class
    {
        foreach (var component in gameObject.GetComponents<Component>())
        {
            var found = component as T;
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }
}
