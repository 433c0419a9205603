/*
 * Scene component exposing the Transform that ItemsPool passes as the parent when initializing
 * items.
 */
using UnityEngine;

namespace Game_Legacy
{
    public class ItemsPoolView : MonoBehaviour
    {
        public Transform ItemsParent;
    }
}
