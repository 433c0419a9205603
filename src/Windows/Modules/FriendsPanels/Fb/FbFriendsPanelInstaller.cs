/*
 * Declares the send-button signal in the container so the panel can inject and fire it.
 */
using Utils.Extensions;
using Zenject;

namespace Windows.Modules.FriendsPanels.Fb
{
    public class FbFriendsPanelInstaller : Installer<FbFriendsPanelInstaller>
    {
        public override void InstallBindings()
        {
            SignalExtensions.DeclareSignal<Signals.FbSendButtonHasBeenClicked>(Container);
        }
    }
}
