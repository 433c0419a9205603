/*
 * Counts an accepted message as received mail only when it succeeded and is not a request;
 * accepted requests and failures are ignored.
 */
using Social.Events;

namespace GPG.Achievements.EventHandlers
{
	public class MessageAcceptedEventHandler : IEventHandler<MessageAcceptedEvent>
	{
		private readonly IAchievementsHandler _achievementsHandler;
		
		public MessageAcceptedEventHandler(IAchievementsHandler achievementsHandler)
		{
			_achievementsHandler = achievementsHandler;
		}

		public void Handle(MessageAcceptedEvent eventMessage)
		{
			if (eventMessage.IsSuccess && !eventMessage.IsRequest)
			{
				_achievementsHandler.MailReceived();
			}
		}
	}
}
