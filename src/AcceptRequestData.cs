// The game's own code, written from its callers: Social.SocialController.AcceptRequestImpl fills
// it, ServerController/ServerWorker.AcceptPostImpl call PrepareMessage.

/// <summary>
/// A friend's life request (IsRequest) or life gift to accept on the server.
/// </summary>
public class AcceptRequestData : AuthRequestData
{
    public PostMessageType Category;
    public bool IsRequest;

    public void PrepareMessage(AcceptServerMessage message)
    {
        message.method = IsRequest ? AcceptServerMessage.REQUEST_ACCEPT : AcceptServerMessage.RESPONSE_ACCEPT;
        switch (Category)
        {
            case PostMessageType.Lives:
                message.@params.category = AcceptServerMessageParams.GET_LIFE;
                break;
            case PostMessageType.LivesGift:
                message.@params.category = AcceptServerMessageParams.LIFE_GIFT;
                break;
        }
        message.@params.friends = Friends;
    }
}
