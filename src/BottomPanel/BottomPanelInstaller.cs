/*
 * Binds the scene's serialized BottomPanelController as the single instance for injection.
 */
using Zenject;
using UnityEngine;

namespace BottomPanel
{
    public class BottomPanelInstaller : MonoInstaller
    {
        [SerializeField]
        private BottomPanelController _controller;

        public override void InstallBindings()
        {
            Container.Bind<BottomPanelController>().ToSingleInstance(_controller);
        }
    }
}
