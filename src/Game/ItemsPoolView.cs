/*
 * Scene component exposing the transform that pooled items are parented under.
 */
using UnityEngine;

namespace Game
{
    public class ItemsPoolView : MonoBehaviour
    {
        public Transform ItemsParent;
    }
}
