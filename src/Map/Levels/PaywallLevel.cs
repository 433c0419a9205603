/*
 * The paywall level view for a season. Setup parents it under the object tagged PaywallLevelParent
 * and switches its visuals by state. Completed shows the pedestal and hides the default look.
 * Otherwise the default look shows, and its animation and particles run only while the paywall is
 * current. Clicks on an accessible paywall fire the level-clicked signal with the season number.
 */
using System;
using Match3.Worlds.LevelInfo.ClassicWorld.Paywall;
using UnityEngine;
using Utils;

namespace Map.Levels
{
    public class PaywallLevel : Level
    {
        #region Fields

        [SerializeField] private GameObject _defaultStateGameObject;
        [SerializeField] private Animation _mapAnimation;
        [SerializeField] private GameObject _particlesGameObject;
        [SerializeField] private GameObject _pedestalGameObject;

        private PaywallLevelParams _params;

        #endregion


        #region Methods

        public override void Setup(ILevelParams levelParams = null)
        {
            _params = levelParams as PaywallLevelParams;
            
            if (_params == null)
            {
                throw new Exception("null params in paywall level");
            }
            
            // A single fixed slot serves every season, unlike the per-index slots of classic
            // levels.
            transform.UnderTransform(TaggedObjects.GetObjectWithId("PaywallLevelParent").transform)
                .ToLocalZero();

            UpdateState();
        }

        protected override void OnClick()
        {
            // Setup must have run before any click, since _params is read here.
            if (_params.LevelState == LevelState.Inaccessible)
            {
                return;
            }

            _levelHasBeenClicked.Fire(new PaywallLevelInfo(_params.SeasonNumber));
        }
        
        private void UpdateState()
        {
            bool completed = _params.LevelState == LevelState.Completed;
            
            _pedestalGameObject.SetActive(completed);
            
            _defaultStateGameObject.SetActive(!completed);

            // Returning here leaves the animation and particles in whatever state an earlier Setup
            // left them.
            if (completed)
            {
                return;
            }
            
            bool isCurrent = _params.LevelState == LevelState.Current;
            
            if (isCurrent)
            {
                _mapAnimation.Play();
            }
            else
            {
                _mapAnimation.Stop();
            }

            _particlesGameObject.SetActive(isCurrent);
        }

        #endregion
    }

    /// <summary>
    /// Immutable input for Setup: season and the state already worked out by the caller.
    /// </summary>
    public class PaywallLevelParams : ILevelParams
    {
        #region Fields

        public readonly LevelState LevelState;
        public readonly int SeasonNumber;

        #endregion


        #region ClassLifeCycle

        public PaywallLevelParams(int seasonNumber, LevelState levelState)
        {
            LevelState = levelState;
            SeasonNumber = seasonNumber;
        }

        #endregion
    }
}
