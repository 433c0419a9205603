/*
 * Registers CheckFieldChangingSignal with the Zenject container, and binds DrawersFactory so one
 * shared instance serves all requests.
 */
using LevelEditor.FieldArea;
using UnityEngine;
using Zenject;

namespace LevelEditor.Drawing
{
    public class DrawingInstaller : Zenject.MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.DeclareSignal<CheckFieldChangingSignal>();
            Container.Bind<DrawersFactory>().ToSelf().AsSingle();
        }
    }
}
