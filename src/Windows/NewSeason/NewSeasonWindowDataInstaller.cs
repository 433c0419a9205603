/*
 * Binds NewSeasonWindowDataController as single, both by its concrete type and by all of its
 * interfaces including IInitializable, so Zenject calls its Initialize.
 */
using Stats;
using UnityEngine;
using Windows.LoadLevel;
using Zenject;

namespace Windows.NewSeason
{
    public class NewSeasonWindowDataInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            this.Container.Bind<NewSeasonWindowDataController>().ToSingle<NewSeasonWindowDataController>();
            this.Container.BindAllInterfacesToSingle<NewSeasonWindowDataController>();
        }
    }
}
