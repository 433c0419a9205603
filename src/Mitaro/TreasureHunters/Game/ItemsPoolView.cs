/*
 * Scene component exposing the Transform that pooled items are parented to when they are handed
 * out.
 */
using UnityEngine;

namespace Mitaro.TreasureHunters.Game
{
    public class ItemsPoolView : MonoBehaviour
    {
        public Transform ItemsParent;
    }
}
