using Advertisement;

// The rewrite's members of the ad window's params (no file of the project held them), written from their callers:
// the map's ads button and the moves window's ad group open the ad window through WindowsManager with who asks for
// the video (`new AdWindowParams(AdvertisementRequester.MapButton)`), which picks the window's section. The
// primary's members of this class stay as they are.
namespace Windows.Ad
{
	public partial class AdWindowParams : IWindowParams
	{
		public readonly AdvertisementRequester AdvertisementRequester;

		public AdWindowParams(AdvertisementRequester advertisementRequester)
		{
			AdvertisementRequester = advertisementRequester;
		}
	}
}
