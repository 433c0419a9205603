/*
 * Empty scene component. MixFieldController runs its mixing coroutine on it.
 */
using UnityEngine;

namespace Game.Mixing
{
    public class MixFieldView : MonoBehaviour
    {
        
    }
}
