namespace Mail
{
    /// <summary>
    /// A mail the player sends (to support): its subject and body, handed to an IMailMessagesSender with the
    /// address. (The primary's global MailMessage, which builds and opens its own mail, hides this one in files that
    /// only import Mail; they name it Mail.MailMessage.)
    /// </summary>
    public class MailMessage
    {
        public readonly string Subject;
        public readonly string Body;

        public MailMessage(string subject, string body)
        {
            Subject = subject;
            Body = body;
        }
    }
}
