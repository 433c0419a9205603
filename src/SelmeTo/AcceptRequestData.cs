/*
 * Request data for accepting a life request or life gift. Because it extends AuthRequestData,
 * SelmeToServer can log in again with it before sending.
 */
using SocialNetworks;

namespace SelmeTo
{
    public class AcceptRequestData : AuthRequestData
    {
        public PostMessages.PostMessageContentId Category;
        public bool IsRequest;

        public AcceptRequestData()
        {
        }

        /// <summary>
        /// IsRequest picks the request-accept or response-accept method. Only Lives and LivesGift
        /// set a category; any other value leaves Category as it was, which is null on a fresh
        /// message. The Friends list is shared by reference, not copied.
        /// </summary>
        public void PrepareMessage(AcceptServerMessage message)
        {
            if (IsRequest)
            {
                message.Method = AcceptServerMessage.REQUEST_ACCEPT;
            }
            else
            {
                message.Method = AcceptServerMessage.RESPONSE_ACCEPT;
            }

            switch (Category)
            {
                case PostMessages.PostMessageContentId.Lives:
                    message.Params.Category = AcceptServerMessageParams.GET_LIFE;
                    break;
                
                case PostMessages.PostMessageContentId.LivesGift:
                    message.Params.Category = AcceptServerMessageParams.LIFE_GIFT;
                    break;
            }
            message.Params.Friends = Friends;
        }
    }
}
