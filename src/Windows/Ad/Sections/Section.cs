/*
 * Base for Ad window sections: Initialize subscribes the subclass's OnAdHasBeenRewarded to the
 * injected reward signal and Dispose removes it, so a subclass only supplies the reward action.
 */
using Advertisement.Signals;
using Utils;
using Zenject;

namespace Windows.Ad.Sections
{
    public abstract class Section : MonoBeh
    {
        [Inject] private AdHasBeenRewarded _adHasBeenRewarded;

        protected abstract void OnAdHasBeenRewarded();
        
        protected override void Initialize()
        {
            base.Initialize();
            _adHasBeenRewarded += OnAdHasBeenRewarded;
        }

        protected override void Dispose()
        {
            base.Dispose();
            _adHasBeenRewarded -= OnAdHasBeenRewarded;
        }
    }
}
