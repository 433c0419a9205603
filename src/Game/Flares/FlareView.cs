/*
 * Empty MonoBehaviour that only hosts FlareController's coroutine.
 */
using UnityEngine;

namespace Game.Flares
{
    public class FlareView : MonoBehaviour
    {

    }
}
