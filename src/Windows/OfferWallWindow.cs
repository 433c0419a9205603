/*
 * Lays out the offer wall from banners the offer-wall controller has already loaded. Big banners
 * stack first, small ones follow two per row, and the background is sized to fit. Update recenters
 * the content vertically every frame. A banner click launches the promoted app or opens its URL,
 * then sends analytics; opening the window sends view analytics.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;
using System;
using Analytics;
using CrossPromo;
using OfferWallBannerFormat = CrossPromo.CrossPromoBannerFormat;

namespace Windows
{
	public class OfferWallWindow : BaseWindow
	{
		[Inject]
		private readonly OfferWallController _offerWallLoadingController;
		[Inject]
		private readonly IAnalyticsController _analyticsController;
		[Inject]
		private readonly CrossPromoAnalyticsController _crossPromoAnalyticsController;

		[SerializeField]
		private List<OfferWallBanner> _bigOffers = new List<OfferWallBanner>();
		[SerializeField]
		private List<OfferWallBanner> _smallOffers = new List<OfferWallBanner>();

		[SerializeField]
		private float _bigOfferSize;
		[SerializeField]
		private float _smallOfferSize;
		[SerializeField]
		private float _headerSize;
		[SerializeField]
		private Transform _smallOffersParent;
		[SerializeField]
		private Vector3 _defaultPosition;
		[SerializeField]
		private tk2dSlicedSprite _background;
		[SerializeField]
		private Transform _content;
		[SerializeField]
		private float _xOffsetSmallLeft;
		[SerializeField]
		private float _xOffsetSmallRight;
		[SerializeField]
		private float _xOffsetSmallMiddle;

		private bool _isAppPaused;
		private CrossPromoBannerInfo _currentInfo;

		public override void Initialize(BaseWindowParams @params)
		{
			base.Initialize(@params);

			InitializeBanners();
			UpdateWindow();
			SendShowViewAnalytics();
		}

		public override void OnClose()
		{
			base.OnClose();
		}

		private void SendShowViewAnalytics()
		{
			_analyticsController.SendCrossPromoScreenViewEvent(CrossPromoType.OfferWall, _offerWallLoadingController.LoadedBanners.Count);

			foreach(var data in _offerWallLoadingController.LoadedBanners)
			{
				// Per-banner show stats go only to banners that request them; the screen view
				// event above counts all banners.
				if(!data.BannerInfo.StatsSendShow)
					continue;

				_crossPromoAnalyticsController.Initialize(_offerWallLoadingController.ClientInfo, data.BannerInfo);
				_crossPromoAnalyticsController.SendShowEvent();
			}
		}

		#region InitializeBanners
		private void InitializeBanners()
		{
			// Every slot, used or not, gets the same handler; Init sets only the banner info.
			_bigOffers.ForEach(c => c.OnDownloadButtonClickAction = OnDownloadButtonClick);
			_smallOffers.ForEach(c => c.OnDownloadButtonClickAction = OnDownloadButtonClick);
		}
		#endregion
		#region UpdateWindow
		private void UpdateWindow()
		{
			var allLoadedBanners = _offerWallLoadingController.LoadedBanners;
			var loadedBigBanners = allLoadedBanners.Where(c => c.BannerInfo.Format.GetBannerType() == OfferWallBannerFormat.Size.Big510).ToList();

			// Slot i shows only if big banner i exists; loaded banners beyond the slot count are
			// not displayed.
			for(int i = 0; i < _bigOffers.Count; i++)
			{
				_bigOffers[i].gameObject.SetActive(i < loadedBigBanners.Count);

				if(i < loadedBigBanners.Count)
					_bigOffers[i].Init(loadedBigBanners[i], allLoadedBanners.Count);
			}

			// Small banners start below the big ones; for example, two big banners move the parent
			// down by twice the big size.
			_smallOffersParent.localPosition = _defaultPosition.AddY(-_bigOfferSize * loadedBigBanners.Count);

			var loadedSmallBanners = allLoadedBanners.Where(c => c.BannerInfo.Format.GetBannerType() == OfferWallBannerFormat.Size.Small250).ToList();

			for(int i = 0; i < _smallOffers.Count; i++)
			{
				_smallOffers[i].gameObject.SetActive(i < loadedSmallBanners.Count);

				if(i < loadedSmallBanners.Count)
				{
					_smallOffers[i].Init(loadedSmallBanners[i], allLoadedBanners.Count);
					var xOffset = 0f;
					// Odd indices go right. An even index goes left if another banner follows it;
					// otherwise it is the unpaired last one and is centered. Three small banners
					// give left, right, middle.
					if(i % 2 == 1)
						xOffset = _xOffsetSmallRight;
					else
						if(i < loadedSmallBanners.Count - 1)
							xOffset = _xOffsetSmallLeft;
						else
							xOffset = _xOffsetSmallMiddle;
														
					_smallOffers[i].transform.localPosition = _smallOffers[i].transform.localPosition.SetX(xOffset);
				}
			}

			// Height is the header, plus rows of small banners rounded up (3 give 2 rows), plus
			// one size per big banner; width is kept.
			_background.dimensions = new Vector2(_background.dimensions.x, _headerSize + _smallOfferSize * (loadedSmallBanners.Count / 2 + loadedSmallBanners.Count % 2) + _bigOfferSize * loadedBigBanners.Count);
		}
        
		private Bounds GetBounds()
		{
			Bounds result = new Bounds();
            
			// Only active renderers count. The box starts as a zero-size box at the origin, so the
			// origin is always inside it.
			foreach(var sprite in _content.GetComponentsInChildren<Renderer>(false))
			{
				result.Encapsulate(sprite.bounds);
			}
            
			return result;
		}
        
		private void Update()
		{
			// Measuring at zero first keeps the offset from compounding frame after frame.
			_content.localPosition = Vector3.zero;
			_content.localPosition = Vector3.zero.SetY(-GetBounds().center.y);
		}
		#endregion
		#region OnDownloadButtonClick
		private void OnDownloadButtonClick(CrossPromoBannerInfo info)
		{
			_currentInfo = info;

			bool isOldRedirect = false;

			var urlBase = info.CustomSchemeUrl;
			using(AndroidJavaClass unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				AndroidJavaObject activity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");
				AndroidJavaObject packageManager = activity.Call<AndroidJavaObject>("getPackageManager");
				AndroidJavaObject launchIntent = null;
    
				try
				{
					// The custom scheme URL is treated as a package name. A Java exception or a
					// null intent falls back to Application.OpenURL with the banner URL.
					launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", urlBase);
				}
				catch(Exception)
				{
					isOldRedirect = true;
				}
    
				if(isOldRedirect || launchIntent == null)
				{
					Application.OpenURL(info.Url);
				}else
				{
					activity.Call("startActivity", launchIntent);
				}
    
				unityClass.Dispose();
				activity.Dispose();
				packageManager.Dispose();
				if(launchIntent != null)
					launchIntent.Dispose();
			}

			_analyticsController.SendCrossPromoOpenAppEvent(info.ProjectSlug, CrossPromoType.OfferWall, _offerWallLoadingController.LoadedBanners.Count);

			// Click stats use the same per-banner flag as show stats.
			if(info.StatsSendShow)
			{
				_crossPromoAnalyticsController.Initialize(_offerWallLoadingController.ClientInfo, info);
				_crossPromoAnalyticsController.SendClickEvent();
			}
		}
		#endregion
	}
}
