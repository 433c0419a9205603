/*
 * Mirrors ServerConfig.IsSyncEnable in a toggle: it starts from the config value and each click
 * writes the toggle's new value back.
 */
using Zenject;
using UnityEngine;

namespace DevTools.Menu {
    public class ServerSyncSwitcher : MonoBehaviour {
        [Inject] ServerConfig _serverConfig;
        
        [SerializeField] ToggleButton _syncToggle;

        #region Mono

        void Start() {
            _syncToggle.Initialize(_serverConfig.IsSyncEnable, OnToggleValueChanged);
        }

        #endregion

        void OnToggleValueChanged(bool value) {
            _serverConfig.IsSyncEnable = value;
        }
    }
}
