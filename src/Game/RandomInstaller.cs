/*
 * Registers one GameRandom under its interfaces and its own type, with execution priority -999.
 */
using UnityEngine;
using Zenject;

namespace Game {
    public class RandomInstaller : MonoInstaller {
        public override void InstallBindings() {
            ExecutionOrderInstaller.BindPriority<GameRandom>(Container, -999);

            Container.BindAllInterfacesToSingle<GameRandom>();
            Container.Bind<GameRandom>().ToSingle();
        }
    }
}
