/*
 * Empty MonoBehaviour that MixFieldController uses as the host for its mixing coroutine.
 */
using Mitaro.TreasureHunters.Game.Field;
using Mitaro.TreasureHunters.Sound;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game.Mixing
{
    public class MixFieldView : MonoBehaviour
    {
    }
}
