/*
 * Wraps the friends window for lives gifts. After closing it runs the optional callback from
 * LivesGiftWindowParams, and each friends group is initialized through its lives-gift subclass
 * with the window's friends type.
 */
using Mitaro.TreasureHunters.Windows.Friends;
using UnityEngine;

namespace Mitaro.TreasureHunters.Windows.LivesGift
{
    public class LivesGiftWindow : BaseFriendsWindow
    {
        private LivesGiftWindowParams _params;

        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);

            _params = @params as LivesGiftWindowParams;
        }

        public override void OnClose()
        {
            base.OnClose();

            if (_params.Callback != null)
            {
                _params.Callback();
            }
        }

        protected override void CloseButtonClick()
        {
            _windowsController.CloseWindow(WindowType, true, true);
        }

        /// <summary>
        /// Expects the group set by the base to be a VKFriendsGroupForLivesGift; any other type
        /// makes the cast null and the next call throw.
        /// </summary>
        protected override void InitializeVKGroup()
        {
            base.InitializeVKGroup();
            
            (_vkGroup as VKFriendsGroupForLivesGift).Initialize(_friendsType);
        }

        protected override void InitializeFBGroup()
        {
            base.InitializeFBGroup();
            
            (_fbGroup as FBFriendsGroupForLivesGift).Initialize(_friendsType);
        }
    }
}
