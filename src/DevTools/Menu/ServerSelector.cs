/*
 * Lets a debug panel choose the server for one ServerConfig setting, picked by _type among app
 * update, payments and sync. Start reads that setting and highlights matching buttons; a click
 * highlights the clicked type and writes it back to the same setting.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using Menu.DevTools;

namespace DevTools.Menu {
    public class ServerSelector : MonoBehaviour {
        [Inject] readonly ServerConfig _serverConfig;
        [SerializeField] ServerSelectorType _type;
        [SerializeField] List<ServerButton> _buttons = new List<ServerButton>();

        public void Start() {
            ServerType currentServer = GetCurrentServer();
            // Every button whose type equals the current server turns green, so two buttons with
            // one type light up together.
            _buttons.ForEach(b => b.Initialize(ServerButtonOnClick, b.ServerType == currentServer));
        }

        void ServerButtonOnClick(ServerType serverType) {
            _buttons.ForEach(b => b.Select(b.ServerType == serverType));
            switch (_type) {
                case ServerSelectorType.AppUpdate:
                    _serverConfig.ApplicationUpdateServerType = serverType;
                    break;
                case ServerSelectorType.Payments:
                    _serverConfig.PaymentsServerType = serverType;
                    break;
                case ServerSelectorType.Sync:
                    _serverConfig.ServerType = serverType;
                    break;
            }
        }

        ServerType GetCurrentServer() {
            switch (_type) {
                case ServerSelectorType.AppUpdate:
                    return _serverConfig.ApplicationUpdateServerType;
                case ServerSelectorType.Payments:
                    return _serverConfig.PaymentsServerType;
                case ServerSelectorType.Sync:
                    return _serverConfig.ServerType;
            }

            // Reached only when _type matches no case; the buttons then highlight as if Release
            // were chosen.
            return ServerType.Release;
        }
    }
}
