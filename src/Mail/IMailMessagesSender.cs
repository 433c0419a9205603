/*
 * Sends a MailMessage to the given email address.
 */
namespace Mail
{
	public interface IMailMessagesSender
	{
		void SendMailMessage(MailMessage mailMessage, string toEmail);
	}
}
