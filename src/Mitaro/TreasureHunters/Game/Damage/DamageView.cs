/*
 * An empty MonoBehaviour; it declares no fields or methods.
 */
using Zenject;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game.Damage
{
    public class DamageView : MonoBehaviour
    {
    }
}
