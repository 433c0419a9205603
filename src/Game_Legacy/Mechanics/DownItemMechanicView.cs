/*
 * Empty MonoBehaviour component that DownItemMechanic takes as a constructor argument.
 */
using UnityEngine;

namespace Game_Legacy.Mechanics
{
    public class DownItemMechanicView : MonoBehaviour
    {
    }
}
