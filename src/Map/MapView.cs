/*
 * Scene references for the map controller: the background sprite and the arrow.
 */
using UnityEngine;

namespace Map
{
    public class MapView : MonoBehaviour
    {
        public tk2dSprite Background;
        public Arrow Arrow;
    }
}
