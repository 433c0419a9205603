/*
 * Empty component that only hosts the flare coroutine.
 */
using UnityEngine;

namespace Mitaro.TreasureHunters.Game.Flares
{
    public class FlareView : MonoBehaviour
    {
        
    }
}
