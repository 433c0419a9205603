/*
 * Friends window for gifting lives. It sets up its VK or Facebook group in the lives-gift variant
 * and, on close, calls back whatever the opener passed, if anything.
 */
using System;

namespace Windows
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

		/// <summary>
		/// The groups must be the lives-gift subclasses; each gets the friends type after the base
		/// setup.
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
	
	public class LivesGiftWindowParams : BaseWindowParams
	{
		public Action Callback;
		
		public LivesGiftWindowParams(Action callback)
		{
			Callback = callback;
		}
	}
}
