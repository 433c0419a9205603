/*
 * Binds IMapMover to the scene's MapMoverWithClouds instance and registers the season-changed
 * signal and its trigger, which the mover fires and MapController listens to.
 */
using UnityEngine;
using Zenject;
using Zenject.Commands;
using Mitaro.TreasureHunters.Map.MapMoving.Signals;

namespace Mitaro.TreasureHunters.Map.MapMoving
{
    public class MapMovingInstaller : MonoInstaller
    {
        [SerializeField]
        private MapMoverWithClouds _mapMover;

        public override void InstallBindings()
        {
            Container.Bind<IMapMover>().ToSingleInstance(_mapMover);

            Container.BindSignal<MapMoverChangedSeason>();
            Container.BindTrigger<MapMoverChangedSeason.Trigger>();
        }
    }
}
