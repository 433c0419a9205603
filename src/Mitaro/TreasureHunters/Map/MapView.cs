/*
 * Scene references the map controller uses: the background sprite replaced on download, an arrow,
 * and the component its coroutines run on.
 */
using Mitaro.TreasureHunters.Map.BackgroundLoading;
using Mitaro.TreasureHunters.Map.Clouds;
using Mitaro.TreasureHunters.Map.Levels;
using Mitaro.TreasureHunters.Map.MapMoving;
using Zenject;
using UnityEngine;

namespace Mitaro.TreasureHunters.Map
{
    public class MapView : MonoBehaviour
    {
        public tk2dSprite Background;

        public Arrow Arrow;
    }
}
