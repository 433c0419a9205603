/*
 * Picks how free moves are offered on the end-moves screen. A player on the Ok network gets the
 * video group, which is then told to start updating. Every other state, including no login, gets
 * the ask-friends group.
 */
using UnityEngine;
using Zenject;
using SocialNetworks;
using Social_Legacy;

namespace Windows_Legacy.EndMoves
{
    public class FreeMovesGroup : MonoBehaviour
    {
        [Inject]
        private ISocialController _socialController;
        
        [SerializeField]
        private VideoGroup _videoGroup;
        [SerializeField]
        private AskFriendsGroup _askFriendsGroup;

        public void Initialize()
        {
            // Exactly one of the two groups is active after this, and only the video group needs
            // Initialize.
            var isOk = _socialController.GetCurrentType() == SocialNetworkId.Ok;
            _videoGroup.gameObject.SetActive(isOk);
            _askFriendsGroup.gameObject.SetActive(!isOk);
            if (isOk)
            {
                _videoGroup.Initialize();
            }
        }
    }
}
