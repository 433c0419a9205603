/*
 * Lives-gift version of the friends window. It initializes its VK and FB groups with the
 * lives-gift subtypes and runs the caller's optional callback after the window closes.
 */
using Windows_Legacy.Friends;

namespace Windows_Legacy.LivesGift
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
            WindowsManager.CloseWindow(WindowType, true, true);
        }

        /// <summary>
        /// The serialized VK group must be a VKFriendsGroupForLivesGift, because the as cast is
        /// used with no null check. The same applies to the FB group below.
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
