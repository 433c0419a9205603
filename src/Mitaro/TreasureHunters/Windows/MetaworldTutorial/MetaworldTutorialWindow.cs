/*
 * Shows the metaworld tutorial screen, reporting SendTutorScreenView(2, true) when it opens and
 * (2, false) when it is closed by its button.
 */
using Mitaro.TreasureHunters.Analytics.Main;
using Mitaro.TreasureHunters.Metaworld;

namespace Mitaro.TreasureHunters.Windows.MetaworldTutorial
{
    public class MetaworldTutorialWindow : BaseWindow
    {
        [Zenject.Inject]
        private readonly IMetaworldController _metaworldController;

        [Zenject.Inject]
        private readonly IMainAnalyticsController _mainAnalyticsController = null;

        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);
            _mainAnalyticsController.SendTutorScreenView(2, true);
        }
        
        protected override void CloseButtonClick()
        {
            // Marked completed before the base close runs, so the flag is already set by the time
            // the window is gone.
            _metaworldController.MetaworldTutorialWindowCompleted = true;
            base.CloseButtonClick();
            _mainAnalyticsController.SendTutorScreenView(2, false);
        }
    }
}
