/*
 * Empty MonoBehaviour; MixFieldController uses it as the host for its coroutine.
 */
using UnityEngine;

namespace Game_Legacy.Mixing
{
    public class MixFieldView : MonoBehaviour
    {

    }
}
