/*
 * Starts a server sync whenever a social login finishes; Synchronizer itself skips the call when
 * offline, never logged in or already syncing.
 */
using EventHandlers;
using Social.Events;

namespace Map.Sync.EventHandlers {
    public class HandleSocialLoginFinished : IEventHandler<SocialLoginFinished> {
        readonly Synchronizer _synchronizer;

        #region Mono

        public HandleSocialLoginFinished(Synchronizer synchronizer) {
            _synchronizer = synchronizer;
        }

        #endregion

        public void Handle(SocialLoginFinished eventMessage) {
            _synchronizer.Syncronize();
        }
    }
}
