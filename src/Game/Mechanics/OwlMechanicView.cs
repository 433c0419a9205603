/*
 * Empty MonoBehaviour that OwlMechanic uses only to start its coroutines.
 */
using DG.Tweening;
using Game.Field;
using UnityEngine;

namespace Game.Mechanics
{
    public class OwlMechanicView : MonoBehaviour
    {
    }
}
