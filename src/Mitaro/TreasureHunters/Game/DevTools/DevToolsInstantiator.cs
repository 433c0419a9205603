/*
 * A MonoBehaviour with an empty properties region; it declares no members.
 */
using Mitaro.TreasureHunters.Cells;
using Mitaro.TreasureHunters.DevTools;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Game.DevTools
{
    public class DevToolsInstantiator : MonoBehaviour
    {
        #region Properties.
        #endregion
    }
}
