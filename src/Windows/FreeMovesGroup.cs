/*
 * Picks the free-moves option by network. OK users get the rewarded video group and everyone else
 * gets the ask-friends group. Only the video group is initialized, which starts its polling.
 */
using UnityEngine;
using Zenject;
using Social;
using Windows.EndMoves;

namespace Windows
{
    public class FreeMovesGroup : MonoBehaviour
    {
        [Inject] private ISocialController _socialController;

        [SerializeField] private VideoGroup _videoGroup;
        [SerializeField] private AskFriendsGroup _askFriendsGroup;

        public void Initialize()
        {
            bool isSmilePlatform = _socialController.GetCurrentType() == SocialNetworkType.OK;
            _videoGroup.gameObject.SetActive(isSmilePlatform);
            _askFriendsGroup.gameObject.SetActive(!isSmilePlatform);
            if (isSmilePlatform)
            {
                _videoGroup.Initialize();
            }
        }
    }
}
