/*
 * Installs the Mail window and, through MailPanelInstaller, declares the panel click signal in the
 * window's subcontainer.
 */
using Windows.Mail.Panels;
using Zenject;

namespace Windows.Mail
{
    public class MailWindowInstaller : WindowInstaller<MailWindowInstaller> 
    {
        protected override WindowId WindowId
        {
            get { return Windows.WindowId.Mail; }
        }

        protected override void BindSubContainer(DiContainer subContainer)
        {
            base.BindSubContainer(subContainer);

            MailPanelInstaller.Install(subContainer);
        }
    }
}
