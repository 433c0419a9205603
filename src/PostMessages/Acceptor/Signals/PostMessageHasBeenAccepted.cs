using Zenject;

namespace PostMessages.Acceptor.Signals
{
    /// <summary>
    /// Fired once a mail message (a request or a response) has been accepted.
    /// </summary>
    public class PostMessageHasBeenAccepted : Signal<PostMessageHasBeenAccepted>
    {
    }
}
