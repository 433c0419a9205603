/*
 * Fills a post message for a life request or a life gift. It sets the request name, also sets the
 * server method for gifts, and then attaches the friend list.
 */
using SelmeTo.JsonObject;

namespace SelmeTo
{
    public class PostRequestData : AuthRequestData
    {
        public PostMessages.PostMessageContentId RequestContentId;

        public void PrepareMessage(PostServerMessage message)
        {
            Log.Info("PostRequestData: PrepareMessage: " + RequestContentId, LogContext.Default);
            // Any other content id keeps the name and method the message already had, but still
            // gets the friends.
            switch (RequestContentId)
            {
                case PostMessages.PostMessageContentId.Lives:
                    message.Params.Name = "get_life";
                    break;
                case PostMessages.PostMessageContentId.LivesGift:
                    message.Params.Name = "life_gift";
                    message.Method = "user_events/gift_life_friends_today";
                    break;
            }
            message.Params.Params = Friends;
        }
    }
}
