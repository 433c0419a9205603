// The game's own GameObject helper (no file of the project held it), written from its callers:
// items collect their property components with gameObject.GetInterface<IMovable>() and the like;
// layout containers measure themselves with FullBounds and skip OnValidate with CheckOnValidateIgnore; the window
// animator scales only the elements for which gameObject.IsActive() holds.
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

    /// <summary>
    /// World bounds of every renderer of the object and its children; a zero-size box at the
    /// object's position when it has none.
    /// </summary>
    public static Bounds FullBounds(this GameObject gameObject)
    {
        var bounds = new Bounds(gameObject.transform.position, Vector3.zero);
        bool first = true;
        foreach (var renderer in gameObject.GetComponentsInChildren<Renderer>())
        {
            if (first)
            {
                bounds = renderer.bounds;
                first = false;
            }
            else
            {
                bounds.Encapsulate(renderer.bounds);
            }
        }
        return bounds;
    }

    /// <summary>
    /// Whether the object itself is switched on (its own active flag, whatever its parents').
    /// </summary>
    public static bool IsActive(this GameObject gameObject)
    {
        return gameObject.activeSelf;
    }

    /// <summary>
    /// True when OnValidate must do nothing: the editor also calls it on a component that has
    /// already been destroyed.
    /// </summary>
    public static bool CheckOnValidateIgnore(this MonoBehaviour behaviour)
    {
        return behaviour == null;
    }
}
