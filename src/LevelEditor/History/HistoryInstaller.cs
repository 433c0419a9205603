/*
 * Registers HistoryManager once under its interfaces, so the container calls Initialize and
 * Dispose, and once under its own type for direct injection. Because both use AsSingle, they share
 * one instance.
 */
using LevelEditor.Signals;
using Zenject;
using Match3.Models.Seasons.Levels;

namespace LevelEditor.History
{
    public class HistoryInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container
                .BindInterfacesTo<HistoryManager>()
                .AsSingle();
            Container
                .Bind<HistoryManager>()
                .ToSelf()
                .AsSingle();
        }
    }
}
