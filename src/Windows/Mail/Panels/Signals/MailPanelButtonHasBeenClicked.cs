/*
 * Declares a Zenject signal type whose single payload is a MailPanel instance.
 */
namespace Windows.Mail.Panels.Signals
{
    using Zenject;
    
    public class MailPanelButtonHasBeenClicked : Signal<MailPanelButtonHasBeenClicked, MailPanel> {}
}
