using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Utils
{
    /// <summary>
    /// Finds the live scene object marked with an id.
    /// </summary>
    public static class TaggedObjects
    {
        public static GameObject GetObjectWithId(string id)
        {
            foreach (var taggedObject in Object.FindObjectsOfType<TaggedObject>())
            {
                if (taggedObject.Id == id)
                    return taggedObject.gameObject;
            }
            throw new Exception("no tagged object with id " + id);
        }
    }
}
