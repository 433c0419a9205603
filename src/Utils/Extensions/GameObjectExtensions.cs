// The rewrite's layer helper (no file of the project held it), written from its callers: an object moved to another
// screen layer (tutorial, windows, top panels) takes its children along.
using UnityEngine;
using Utils.Layers;

namespace Utils.Extensions
{
    public static class GameObjectExtensions
    {
        public static void SetLayerRecursively(this GameObject gameObject, LayerId layerId)
        {
            gameObject.layer = (int) layerId;
            foreach (Transform child in gameObject.transform)
            {
                child.gameObject.SetLayerRecursively(layerId);
            }
        }
    }
}
