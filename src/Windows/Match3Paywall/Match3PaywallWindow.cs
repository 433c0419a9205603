/*
 * Paywall window for match-3 progress. On setup it picks one section kind from progress and
 * resources, instantiates that section prefab under its parent transform and passes it the paywall
 * level info. In the defeat context it hides the exit button. Closing fires the closed-paywall
 * signal, and if the ace-in-the-hole offer is active, the offer window opens once this window has
 * finished closing.
 */
using Utils;
using JetBrains.Annotations;
using Windows.Match3Paywall.Sections;
using Windows.Match3Paywall.Signals;
using Models.Roots.Players.Offers.Classic.AceInTheHole;
using Models.Roots.Players.Progress.Main;
using Models.Roots.Players.Resources;
using Windows.ClassicOffers.AceInTheHole;
using UnityEngine;
using Zenject;

namespace Windows.Match3Paywall
{
    [UsedImplicitly]
    public class Match3PaywallWindow : ParameterizedWindow<Match3PaywallWindowParams>
    {
        [Inject] private readonly SectionsFactory _sectionsFactory;
        [Inject] private readonly MainProgressModel _mainProgressModel;
        [Inject] private readonly ResourcesModel _resourcesModel;
        [Inject] private readonly AceInTheHoleOfferModel _aceInTheHoleOfferModel;
        [Inject] private readonly UserClosedPaywallWindow _userClosedPaywallWindow;
        [SerializeField] private GameObject _exitButtonGameObject;
        [SerializeField] private Transform _sectionsParentTransform;

        public override void Setup(WindowId windowId, IWindowParams windowParams = null)
        {
            base.Setup(windowId, windowParams);
            
            var sectionId = CalculateSectionId();
            var sectionParams = new SectionsFactoryParams(sectionId);
            var section = _sectionsFactory.Create(sectionParams);
            section.transform.UnderTransform(_sectionsParentTransform).ToLocalZero().ToOneScale();
            // Runs after creation; sections with a play button store this info so they can start
            // the level later.
            section.Initialize(_params.PaywallLevelInfo);

            // Only the defeat context hides the exit button; other contexts leave it as the prefab
            // has it.
            if (_params.Context == Match3PaywallWindowContext.Match3Defeat)
            {
                _exitButtonGameObject.SetActive(false);
            }
        }

        protected override void OnCloseButtonClick()
        {
            _userClosedPaywallWindow.Fire();
            
            if (_aceInTheHoleOfferModel.IsOfferActive())
            {
                // The offer window opens only after the close completes, through Then.
                CloseThisWindow().Then(() =>
                {
                    var aceInTheHoleWindowParams = new AceInTheHoleWindowParams(() => {});
                    WindowsManager.OpenWindow(Windows.WindowId.AceInTheHole, aceInTheHoleWindowParams);
                });
            }
            else
            {
                CloseThisWindow();
            }
        }

        /// <summary>
        /// Season number above 0 gives AceInTheHole when at least one ace map is held, and GetFree
        /// otherwise. In season 0 it gives OnlyWin when the paywall is not completed and
        /// LevelTryCount is above 0, and Classic otherwise. Example: season 0, not completed,
        /// LevelTryCount 2 gives OnlyWin, while LevelTryCount 0 gives Classic.
        /// </summary>
        private SectionId CalculateSectionId()
        {
            SectionId sectionId;
            
            var currentProgressPoint = _mainProgressModel.GetProgressPoint();
            if (currentProgressPoint.SeasonNumber > 0)
            {
                // map from ace
                sectionId = _resourcesModel.AceInTheHoleMaps.MapsCount > 0
                    ? SectionId.AceInTheHole
                    : SectionId.GetFree;
            }
            else
            {
                // Reads the paywall progress stored on the first season entry.
                var paywallProgress = _mainProgressModel.Seasons[0].Paywall;
                var isNotFirstTry = !paywallProgress.IsCompleted && paywallProgress.LevelTryCount > 0;
                sectionId = isNotFirstTry ? SectionId.OnlyWin : SectionId.Classic;
            }
            
            return sectionId;
        }
    }
}
