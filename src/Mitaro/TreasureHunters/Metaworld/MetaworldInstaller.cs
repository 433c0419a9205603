/*
 * Registers the metaworld services in the Zenject container. It binds one shared holder for the
 * saved MetaworldData, and binds MetaworldController as a single instance under all its
 * interfaces. It also binds five metaworld signals, each with its nested Trigger, so that code
 * injected with a trigger can fire that signal.
 */
using Metaworld.Signals;
using UnityEngine;
using Zenject;
using Zenject.Commands;

namespace Metaworld
{
    public class MetaworldInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<PlayerPrefsDataHolder<MetaworldData>>().ToSingle();
            Container.BindAllInterfacesToSingle<MetaworldController>();

            Container.BindSignal<SkipLevelTicketsAdded>();
            Container.BindTrigger<SkipLevelTicketsAdded.Trigger>();

            Container.BindSignal<RecalculateTimerSignal>();
            Container.BindTrigger<RecalculateTimerSignal.Trigger>();

            Container.BindSignal<MetaworldCompletedSignal>();
            Container.BindTrigger<MetaworldCompletedSignal.Trigger>();

            Container.BindSignal<MetaworldExpiredSignal>();
            Container.BindTrigger<MetaworldExpiredSignal.Trigger>();

            Container.BindSignal<FreeBoosterAddedSignal>();
            Container.BindTrigger<FreeBoosterAddedSignal.Trigger>();
        }
    }
}
