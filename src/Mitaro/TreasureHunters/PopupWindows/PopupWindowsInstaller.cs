/*
 * Binds PopupWindowsController as a singleton under all its interfaces, so its Initialize runs.
 * PopupWindowsView comes from the prefab assigned in the inspector.
 */
using UnityEngine;
using Zenject;
using Mitaro.TreasureHunters.Social;

namespace Mitaro.TreasureHunters.PopupWindows
{
    public class PopupWindowsInstaller : MonoInstaller
    {
        [SerializeField] private PopupWindowsView _view;

        public override void InstallBindings()
        {
            Container.BindAllInterfacesToSingle<PopupWindowsController>();
            Container.Bind<PopupWindowsView>().ToSinglePrefab(_view.gameObject);
        }
    }
}
