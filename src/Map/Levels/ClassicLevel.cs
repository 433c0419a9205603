/*
 * A normal map level view that reuses one instance across seasons. Each Setup moves it under its
 * tagged slot, shows its number, and picks icon, title material, stars and a current-level marker
 * from its state. Setup can run again when the season or progress changes. So the star and marker
 * objects are created lazily, kept while still needed, and destroyed when the state no longer
 * wants them. Clicks on accessible levels fire the shared level-clicked signal with season and
 * level index.
 */
using System;
using Match3.Worlds.LevelInfo;
using Match3.Worlds.LevelInfo.ClassicWorld.Normal;
using Models.Roots.Players.Progress.Main;
using TMPro;
using UnityEngine;
using Utils;
using Utils.Extensions;
using Zenject;

namespace Map.Levels
{
    public class ClassicLevel : Level
    {
        #region Fields

        [Inject] private readonly MainProgressModel _mainProgressModel;

        [SerializeField] private Transform _currentAnimatorParentTransform;
        [SerializeField] private tk2dSprite _iconSprite;
        [SerializeField] private TextMeshPro _levelNumberTextMesh;
        [SerializeField] private Transform _starsParentTransform;

        private ClassicLevelStars _stars;
        private GameObject _currentAnimator;
        private ClassicLevelParams _params;

        #endregion


        #region Methods

        public override void Setup(ILevelParams @params = null)
        {
            _params = @params as ClassicLevelParams;
            
            if (_params == null)
            {
                throw new Exception("null params in classic level");
            }
            
            // Slots are looked up by level index, e.g. index 3 uses ClassicLevel3Parent, so each
            // index needs its own tagged object in the scene.
            string tag = "ClassicLevel{0}Parent".FormatString(_params.LevelNumber);
            
            Transform parentTransform = TaggedObjects.GetObjectWithId(tag).transform;
            transform.UnderTransform(parentTransform).ToLocalZero();

            // The shown number counts across seasons at 20 levels each and is 1-based: season 2,
            // index 3 shows 20*2+3+1 = 44.
            _levelNumberTextMesh.text = (20 * _params.SeasonNumber + _params.LevelNumber + 1).ToString();

            // The sprite name is built from the state's enum name, e.g. Current gives
            // LevelCurrent.
            _iconSprite.SetSprite(GetSpriteNameForIcon(_params.LevelState));

            _levelNumberTextMesh.fontMaterial = GetMaterialForTitle(_params.LevelState);

            SetupStars(_params, _params.LevelState);
            SetupCurrentAnimator(_params.LevelState);
        }

        protected override void OnClick()
        {
            // Setup must have run before any click, since _params is read here; inaccessible
            // levels swallow the click.
            if (_params.LevelState == LevelState.Inaccessible)
            {
                return;
            }

            _levelHasBeenClicked.Fire(new ClassicLevelInfo(_params.SeasonNumber, _params.LevelNumber));
        }

        /// <summary>
        /// Stars appear only for completed levels. The prefab is instantiated once and reused on
        /// later Setup calls, and any other state destroys it.
        /// </summary>
        private void SetupStars(ClassicLevelParams @params, LevelState levelState)
        {
            bool isCompleted = levelState == LevelState.Completed;

            if (isCompleted)
            {
                if (_stars == null)
                {
                    GameObject prefab = Resources.Load("Scenes/Map/Levels/ClassicLevelStars") as GameObject;

                    _stars = Instantiate(prefab).transform.UnderTransform(_starsParentTransform).ToLocalZero()
                        .GetComponent<ClassicLevelStars>();
                }

                // The star count comes from saved progress for this season and level.
                _stars.Setup(_mainProgressModel.GetStarsForLevel(@params.SeasonNumber, @params.LevelNumber));
            }
            else if (_stars != null)
            {
                Destroy(_stars.gameObject);
            }
        }

        /// <summary>
        /// The marker is created once and left alone while the level stays current, so repeated
        /// Setup calls do not stack copies; any other state destroys it.
        /// </summary>
        private void SetupCurrentAnimator(LevelState levelState)
        {
            bool isCurrent = levelState == LevelState.Current;

            if (isCurrent)
            {
                if (_currentAnimator != null)
                {
                    return;
                }

                GameObject prefab = Resources.Load("Scenes/Map/Levels/ClassicLevelCurrentAnimator") as GameObject;

                _currentAnimator = Instantiate(prefab).transform.UnderTransform(_currentAnimatorParentTransform).ToLocalZero()
                    .gameObject;
            }
            else if (_currentAnimator != null)
            {
                Destroy(_currentAnimator.gameObject);
            }
        }

        private static string GetSpriteNameForIcon(LevelState levelState)
        {
            return "Level{0}".FormatString(levelState);
        }

        /// <summary>
        /// Maps a state to a font material resource path; any state besides the three listed
        /// throws.
        /// </summary>
        private static Material GetMaterialForTitle(LevelState levelState)
        {
            string path;
            
            switch (levelState)
            {
                case LevelState.Current:
                    path = "Fonts/MHXCCG0P/" + "MHXCCG0P SDF_outline_brown_0";
                    break;
                
                case LevelState.Completed:
                    path = "Fonts/MHXCCG0P/" + "MHXCCG0P SDF_outline_red_0";
                    break;
                
                case LevelState.Inaccessible:
                    path = "Fonts/MHXCCG0P/" + "MHXCCG0P SDF_outline_gray_0";
                    break;
                
                default:
                    throw new Exception("cant find path to material for text mesh in level view for {0}".FormatString(levelState));
            }

            return Resources.Load<Material>(path);
        }

        #endregion
    }

    /// <summary>
    /// Immutable input for Setup: season, zero-based level index within the season, and the state
    /// already worked out by the caller.
    /// </summary>
    public class ClassicLevelParams : ILevelParams
    {
        #region Fields

        public readonly int LevelNumber;
        public readonly LevelState LevelState;
        public readonly int SeasonNumber;

        #endregion


        #region ClassLifeCycle

        public ClassicLevelParams(int seasonNumber, int levelNumber, LevelState levelState)
        {
            SeasonNumber = seasonNumber;
            LevelNumber = levelNumber;
            LevelState = levelState;
        }

        #endregion
    }
}
