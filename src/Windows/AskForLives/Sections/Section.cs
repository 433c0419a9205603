/*
 * Base for ask-for-lives sections, supplying the injected request and post-message senders that
 * each network section uses.
 */
using PostMessages.Sender;
using SocialNetworks.Modules.RequestSender;
using Utils;
using Zenject;

namespace Windows.AskForLives.Sections
{
    public abstract class Section : MonoBeh
    {
        [Inject] protected readonly ISocialRequestsSender _socialRequestsSender;
        [Inject] protected readonly IPostMessagesSender _postMessagesSender;
    }
}
