/*
 * Hosts one Section child chosen by login state and replaces it when that state changes. Setup
 * stores the level and builds the first section. A login start rebuilds it, and a finished sync
 * rebuilds it only while the in-login-process section is showing. Each rebuild destroys the old
 * section and asks the factory for a Logined, InLoginProcess or NotLogined one. It then parents
 * that section here at zero local position and unit scale and passes it the stored level.
 */
using SelmeTo.Syncronization;
using Match3.Worlds.LevelInfo.ClassicWorld.Normal;
using Models.Roots.Players.Social;
using SocialNetworks.Signals;
using SocialNetworks.Adapters.SocialUtils;
using Utils;
using Utils.Extensions;
using Windows.Modules.BestScoresPanels.Sections;
using Windows.Modules.BestScoresPanels.Sections.Factory;
using Windows.Modules.BestScoresPanels.Sections.InLoginProcess;
using Windows.Modules.BestScoresPanels.Sections.NotLogined;
using Zenject;
using UnityEngine;

namespace Windows.Modules.BestScoresPanels
{
    public class BestScoresPanel : MonoBeh
    {
        [Inject]
        private readonly SectionsFactory _sectionsFactory;

        [Inject]
        private readonly SocialModel _socialModel;

        [Inject]
        private LoginProcessHasBeenStarted _loginProcessHasBeenStarted;

        [Inject]
        private SyncProcessHasBeenFinished _syncProcessHasBeenFinished;

        [SerializeField] private Transform _sectionsParentTransform;
        private Section _section;
        private ClassicLevelInfo _levelInfo;

        public void Setup(ClassicLevelInfo levelInfo)
        {
            _levelInfo = levelInfo;
            UpdateSection();
        }

        protected override void Initialize()
        {
            base.Initialize();

            _loginProcessHasBeenStarted += OnLoginProcessHasBeenStarted;
            _syncProcessHasBeenFinished += OnSyncProcessHasBeenFinished;
        }

        protected override void Dispose()
        {
            base.Dispose();

            _loginProcessHasBeenStarted -= OnLoginProcessHasBeenStarted;
            _syncProcessHasBeenFinished -= OnSyncProcessHasBeenFinished;
        }

        /// <summary>
        /// Being logged in wins over the login-in-progress flag. That flag only chooses between the
        /// two other sections when the player is not logged in.
        /// </summary>
        private void UpdateSection()
        {
            if (_section != null)
            {
                _section.Destroy();
            }

            if (_socialModel.IsLogined())
            {
                _section = _sectionsFactory.Create(new SectionsFactoryParams(SectionId.Logined));
            }
            else
            {
                _section = _sectionsFactory.Create
                (_socialModel.InLoginProcess
                    ? new SectionsFactoryParams(SectionId.InLoginProcess)
                    : new SectionsFactoryParams(SectionId.NotLogined));
            }

            // Reset after parenting so the new prefab sits at the parent's origin with scale 1,
            // whatever transform it was saved with.
            _section.transform.UnderTransform(_sectionsParentTransform).ToLocalZero().ToOneScale();
            _section.Setup(_levelInfo);
        }

        private void OnLoginProcessHasBeenStarted(SocialNetworks.SocialNetworkId socialNetworkId)
        {
            UpdateSection();
        }

        private void OnSyncProcessHasBeenFinished(Response response)
        {
            // A finished sync matters only while waiting on login, so a Logined or NotLogined
            // section is left in place.
            if (_section.SectionId == SectionId.InLoginProcess)
            {
                UpdateSection();
            }
        }
    }
}
