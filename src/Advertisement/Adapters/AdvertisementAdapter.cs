// The game's own code, written from its callers: AdvertisementManager creates the adapter of the
// platform's ad network through AdvertisementAdaptersFactory, hands it its reward, close and load
// callbacks, asks IsVideoReady and shows a video for a requester.
using System;

namespace Advertisement.Adapters
{
    /// <summary>
    /// One ad network's rewarded videos. The callbacks given to Initialize report what happens to a
    /// video, with the requester that asked to show it.
    /// </summary>
    public abstract class AdvertisementAdapter
    {
        protected Action<AdvertisementRequester> _onAdHasBeenRewarded;
        protected Action<AdvertisementRequester> _onAdHasBeenClosed;
        protected Action _onAdHasBeenLoaded;

        public abstract AdvertisementId AdvertisementId { get; }

        public virtual void Initialize(Action<AdvertisementRequester> onAdHasBeenRewarded,
            Action<AdvertisementRequester> onAdHasBeenClosed, Action onAdHasBeenLoaded)
        {
            _onAdHasBeenRewarded = onAdHasBeenRewarded;
            _onAdHasBeenClosed = onAdHasBeenClosed;
            _onAdHasBeenLoaded = onAdHasBeenLoaded;
        }

        public abstract bool IsVideoReady();

        public abstract void Show(AdvertisementRequester requester);
    }

    /// <summary>
    /// A platform without ads: no video is ever ready.
    /// </summary>
    public class NoAdvertisementAdapter : AdvertisementAdapter
    {
        public override AdvertisementId AdvertisementId
        {
            get { return AdvertisementId.None; }
        }

        public override bool IsVideoReady()
        {
            return false;
        }

        public override void Show(AdvertisementRequester requester)
        {
        }
    }
}
