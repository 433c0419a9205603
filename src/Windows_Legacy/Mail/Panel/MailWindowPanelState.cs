/*
 * Holds mail panel states; Default is 0, so an unset field of this type reads as Default.
 */
namespace Windows_Legacy.Mail.Panel
{
    public enum MailWindowPanelState
    {
        Default,
        Executing,
        Success
    }
}
