/*
 * Base for the per-network invite sections. It holds the injected invite sender and stores the
 * window params passed to Setup, which subclasses read.
 */
using SocialNetworks.Modules.InvitesSender;
using Utils;
using Zenject;

namespace Windows.InviteFriends.Sections
{
    public abstract class Section : MonoBeh
    {
        [Inject] protected readonly ISocialInvitesSender _socialInvitesSender = null;

        protected InviteFriendsWindowParams _params;

        /// <summary>
        /// Overrides must call base so that _params is set before any handler reads it.
        /// </summary>
        public virtual void Setup(InviteFriendsWindowParams @params)
        {
            _params = @params;
        }
    }
}
