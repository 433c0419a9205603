/*
 * Chooses which free-moves option to show from the current social network. On OK the video option
 * is shown and its polling is started. On any other network the ask-friends option is shown
 * instead.
 */
using Core;
using Social;
using UnityEngine;
using Zenject;

namespace Windows.EndMoves
{
    public class FreeMovesGroup : MonoBehaviour
    {
        [Inject] private ISocialController _socialController;
        
        [SerializeField] private VideoGroup _videoGroup;
        [SerializeField] private AskFriendsGroup _askFriendsGroup;
        
        public void Initialize()
        {
            // Only the OK network gets the video path, and every other value falls to the friends
            // group.
            var isVideo = _socialController.GetCurrentType() == SocialNetworkType.OK;
            
            _videoGroup.gameObject.SetActive(isVideo);
            _askFriendsGroup.gameObject.SetActive(!isVideo);
            
            if (isVideo)
            {
                _videoGroup.Initialize();
            }
        }
    }
}
