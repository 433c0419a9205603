/*
 * Counts received mail for achievements. An accepted message calls MailReceived only when it
 * succeeded and is not a request, so accepted requests and failures are ignored.
 */
using Mitaro.TreasureHunters.Social.Events;

namespace Mitaro.TreasureHunters.GPG.Achievements.EventHandlers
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
