// The game's own scene lookup (no file of the project held it), written from its callers: installers bind scene
// views with Container.Bind<V>().ToSingleInstance(Finder.Find<V>()).
using UnityEngine;

/// <summary>
/// Finds the object of a type in the loaded scenes.
/// </summary>
public static class Finder
{
    /// <summary>
    /// The first live scene object of type T; null, with an error in the log, when the scene
    /// has none.
    /// </summary>
    public static T Find<T>() where T : Object
    {
        var found = Object.FindObjectOfType<T>();
        if (found == null)
        {
            Debug.LogError("Finder: no " + typeof(T).Name + " in the scene");
        }
        return found;
    }
}
