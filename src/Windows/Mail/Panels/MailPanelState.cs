/*
 * Mail panel states Classic, InProcess and Done, numbered 0 to 2.
 */
namespace Windows.Mail.Panels
{
	public enum MailPanelState
	{
			Classic,
			InProcess,
			Done
	}
}
