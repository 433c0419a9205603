/*
 * Lists mail panel states, and whether a message exchange is a request or a response.
 */
namespace Windows.Mail.Panel
{
	public enum MailWindowPanelState
	{
		Default,
		Executing,
		Success
	}

	public enum PostMessageExchangeType
	{
		Request,
		Response
	}
}
