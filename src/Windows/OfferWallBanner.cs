/*
 * One offer-wall banner. Init shows its sprite, if any, and keeps its banner info. A download
 * click passes that info to the action the owning window assigns.
 */
using UnityEngine;
using CrossPromo;

namespace Windows
{
	public class OfferWallBanner : MonoBehaviour
	{
		[SerializeField]
		private tk2dBaseSprite _sprite;

		private CrossPromoBannerInfo _info;
		private int _bannersCount;

		public System.Action<CrossPromoBannerInfo> OnDownloadButtonClickAction;

		public void Init(OfferWallBannerCompleteInfo data, int bannersCount)
		{
			if(data.Sprite != null)
				_sprite.SetSprite(data.Sprite.Collection, 0);

			_info = data.BannerInfo;
			_bannersCount = bannersCount;
		}

		private void OnDownloadButtonClick(tk2dUIItem obj)
		{
			OnDownloadButtonClickAction(_info);
		}
	}
}
