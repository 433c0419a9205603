/*
 * Binds the metaworld levels controller under all its interfaces, and binds the LevelsView found
 * in the scene, which that controller receives through its constructor.
 */
using Mitaro.TreasureHunters.Map.Levels;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Metaworld.Levels
{
    public class MetaworldLevelsInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.BindAllInterfacesToSingle<MetaworldLevelsController>();
            Container.Bind<LevelsView>().ToSingleInstance(Finder.Find<LevelsView>());
        }
    }
}
