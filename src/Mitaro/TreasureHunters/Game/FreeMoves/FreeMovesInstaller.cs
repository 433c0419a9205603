/*
 * Binds one FreeMovesController to all its interfaces, so Zenject also calls its Initialize.
 */
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Game.FreeMoves
{
    public class FreeMovesInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.BindAllInterfacesToSingle<FreeMovesController>();
        }
    }
}
