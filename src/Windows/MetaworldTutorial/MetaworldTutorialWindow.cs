/*
 * Metaworld tutorial window. It calls SendTutorScreenView(2, true) on open and
 * SendTutorScreenView(2, false) on close. Closing marks the tutorial as completed in the metaworld
 * controller before the base close runs, and the analytics call comes after it.
 */
using Analytics.Main;
using Metaworld;
using Zenject;

namespace Windows.MetaworldTutorial
{
    public class MetaworldTutorialWindow : BaseWindow
    {
        [Inject] private readonly IMetaworldController _metaworldController;
        [Inject] private readonly IMainAnalyticsController _mainAnalyticsController;

        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);
            _mainAnalyticsController.SendTutorScreenView(2, true);
        }

        protected override void CloseButtonClick()
        {
            _metaworldController.MetaworldTutorialWindowCompleted = true;
            
            base.CloseButtonClick();
            _mainAnalyticsController.SendTutorScreenView(2, false);
        }
    }
}
