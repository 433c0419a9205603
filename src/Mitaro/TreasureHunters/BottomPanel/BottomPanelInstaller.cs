/*
 * Binds the BottomPanelController assigned in the inspector as the single instance the container
 * injects.
 */
using Zenject;

namespace Mitaro.TreasureHunters.BottomPanel
{
    public class BottomPanelInstaller : MonoInstaller
    {
        [UnityEngine.SerializeField]
        private BottomPanelController _controller;
        
        public override void InstallBindings()
        {
            Container.Bind<BottomPanelController>()
                .ToSingleInstance(_controller);
        }
    }
}
