/*
 * Declares the MailPanelButtonHasBeenClicked signal so that each MailPanel can inject and fire it.
 */
using Windows.Mail.Panels.Signals;
using Zenject;

namespace Windows.Mail.Panels
{
    public class MailPanelInstaller : Installer<MailPanelInstaller> 
    {
        public override void InstallBindings()
        {
            Container.DeclareSignal<MailPanelButtonHasBeenClicked>();
        }
    }
}
