/*
 * Empty MonoBehaviour with no fields or behaviour of its own.
 */
namespace Mitaro.TreasureHunters.Game.Mechanics
{
    using UnityEngine;

    public class DownItemMechanicView : MonoBehaviour
    {
    }
}
