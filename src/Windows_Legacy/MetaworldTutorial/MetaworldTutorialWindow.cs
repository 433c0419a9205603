/*
 * Tutorial window that sends tutorial screen view 2 with true on Initialize. On the close button
 * it marks the metaworld tutorial completed, closes, and sends the same screen number with false.
 */
namespace Windows_Legacy.MetaworldTutorial {
    using Analytics_Legacy.Main;
    using Metaworld;
    using Zenject;

    public class MetaworldTutorialWindow : BaseWindow {
        [Inject] private readonly IMetaworldController _metaworldController;
        [Inject] private readonly IMainAnalyticsController _mainAnalyticsController;

        public override void Initialize(BaseWindowParams @params) {
            base.Initialize(@params);
            _mainAnalyticsController.SendTutorScreenView(2, true);
        }

        protected override void CloseButtonClick() {
            // The flag is set before the base close runs, so it is already true by the time the
            // window closes.
            _metaworldController.MetaworldTutorialWindowCompleted = true;
            base.CloseButtonClick();
            _mainAnalyticsController.SendTutorScreenView(2, false);
        }
    }
}
