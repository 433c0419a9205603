/*
 * Params type for the Mail window. It carries no data.
 */
using Utils.UI.Scrolls.Infinite;

namespace Windows.Mail
{
    public class MailWindowParams  : IWindowParams
    {
    }
}
