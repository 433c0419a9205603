/*
 * Base for the per-network lives-gift sections. It holds the injected post-message sender and the
 * window params stored by Setup.
 */
using PostMessages.Sender;
using Utils;
using Zenject;

namespace Windows.LivesGift.Sections
{
    public abstract class Section : MonoBeh
    {
        [Inject] protected readonly IPostMessagesSender _postMessagesSender = null;

        protected LivesGiftWindowParams _params;

        public virtual void Setup(LivesGiftWindowParams @params)
        {
            _params = @params;
        }
    }
}
