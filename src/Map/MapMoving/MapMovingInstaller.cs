/*
 * Binds the scene's cloud-capable mover as the single IMapMover and registers the season-changed
 * signal with its trigger; the mover fires the signal and MapController listens to it.
 */
using Map.MapMoving.Signals;
using UnityEngine;
using Zenject;
using Zenject.Commands;

namespace Map.MapMoving
{
    public class MapMovingInstaller : MonoInstaller
    {
        [SerializeField] private MapMoverWithClouds _mapMover;

        public override void InstallBindings()
        {
            Container.Bind<IMapMover>().ToSingleInstance(_mapMover);
            Container.BindSignal<MapMoverChangedSeason>();
            Container.BindTrigger<MapMoverChangedSeason.Trigger>();
        }
    }
}
