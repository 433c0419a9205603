/*
 * Empty Unity component handed to DownItemMechanic through its constructor.
 */
using UnityEngine;

namespace Game.Mechanics
{
    public class DownItemMechanicView : MonoBehaviour
    {
    }
}
