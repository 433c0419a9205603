/*
 * Zenject mono installer whose InstallBindings registers no bindings.
 */
using Mitaro.TreasureHunters.Game.DevTools;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Game.DevTools
{
    public class DevToolsInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {

        }
    }
}
