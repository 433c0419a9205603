/*
 * Empty MonoBehaviour with no members of its own.
 */
using UnityEngine;

namespace Game_Legacy.Damage
{
    public class DamageView : MonoBehaviour
    {
    }
}
