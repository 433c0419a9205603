/*
 * Zenject installer that binds the scene's BacklightPool as a single instance and maps every
 * interface of BonusTargetSelector to one shared selector.
 */
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Game
{
    public class BonusTargetSelectorInstaller : MonoInstaller
    {
        [SerializeField] BacklightPool _pool;
        
        public override void InstallBindings()
        {
            Container.Bind<BacklightPool>().ToSingleInstance(_pool);
            
            
            Container.BindAllInterfacesToSingle<BonusTargetSelector>();
        }
    }
}
