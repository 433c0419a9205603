/*
 * Level markers on the map. BaseLevelController stores the state, index and callbacks from its
 * params, shows the sprite of the StateData that matches the state, and forwards clicks and
 * presses to the callbacks unless the level is unavailable. BaseLevelWithSeasonController also
 * reads a season from LevelParams. LevelController adds a global level number and earned stars,
 * and PaywallLevelController toggles plinth or scroll art by whether the season is opened.
 * Initialize must run before any click or press, since the callbacks are null until then.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Map.Levels
{
    public class BaseLevelController : MonoBehaviour
    {
        public tk2dSpriteAnimator CurrentLevelAnimator;
        public tk2dSprite Sprite;
        public tk2dUITweenItem TweenItem;
        /// <summary>
        /// GetStateData searches this list in order; the first entry with the matching state is
        /// used, and a state with no entry gives null.
        /// </summary>
        public List<StateData> StatesData = new List<StateData>();
        
        protected Action<int> _clickCallback;
        protected Action _downCallback;
        protected LevelState _levelState;
        protected int _level;

        public virtual void Initialize(BaseLevelParams @params)
        {
            _clickCallback = @params.ClickCallback;
            _downCallback = @params.DownCallback;
            _levelState = @params.LevelState;
            _level = @params.Level;
            UpdateGraphics();
        }

        protected virtual void UpdateGraphics()
        {
            if (CurrentLevelAnimator != null)
            {
                CurrentLevelAnimator.gameObject.SetActive(_levelState == LevelState.Current);
            }
            
            StateData data = GetStateData(_levelState);
            Sprite.SetSprite(data.SpriteName);
            // Unavailable levels have their tween item disabled.
            TweenItem.enabled = !(_levelState == LevelState.Unavailable);
        }

        protected void MouseClick()
        {
            // Unavailable levels swallow clicks, so no callback runs and no LevelClicked event
            // follows.
            if (_levelState == LevelState.Unavailable)
            {
                return;
            }
            _clickCallback.Invoke(_level);
        }

        protected void MouseDown()
        {
            if (_levelState == LevelState.Unavailable)
            {
                return;
            }
            _downCallback.Invoke();
        }

        protected StateData GetStateData(LevelState levelState)
        {
            foreach (var item in StatesData)
            {
                if (item.LevelState == levelState)
                {
                    return item;
                }
            }
            return null;
        }
    }

    public class BaseLevelParams
    {
        public BaseLevelParams(int level, LevelState levelState, Action<int> clickCallback, Action downCallback)
        {
            Level = level;
            LevelState = levelState;
            ClickCallback = clickCallback;
            DownCallback = downCallback;
        }
        
        public int Level { get; private set; }
        public LevelState LevelState { get; private set; }
        public Action<int> ClickCallback { get; private set; }
        public Action DownCallback { get; private set; }
    }

    public class BaseLevelWithSeasonController : BaseLevelController
    {
        protected int _season;

        public override void Initialize(BaseLevelParams @params)
        {
            // The params must be LevelParams: any other type makes the cast give null, and the
            // next line then throws.
            var levelParams = @params as LevelParams;
            _clickCallback = levelParams.ClickCallback;
            _downCallback = levelParams.DownCallback;
            _levelState = levelParams.LevelState;
            _season = levelParams.Season;
            _level = levelParams.Level;
            UpdateGraphics();
        }
    }

    public class LevelController : BaseLevelWithSeasonController
    {
        public TextMeshController LevelNumber;
        public GameObject StarsParent;
        public List<GameObject> Stars = new List<GameObject>();

        public override void Initialize(BaseLevelParams @params)
        {
            base.Initialize(@params);
        }

        protected override void UpdateGraphics()
        {
            // Base logic runs first, so the sprite and animator visibility are set before the
            // number and stars.
            base.UpdateGraphics();

            this.CurrentLevelAnimator.Play("CurrentCheckpointAnimation");
            
            // The number shown is one-based across seasons; if MAX_LEVEL_IN_SEASON were 20, season
            // 1 index 4 would show 25.
            LevelNumber.SetText((_season * Constants.MAX_LEVEL_IN_SEASON + _level + 1).ToString());
            StateData data = GetStateData(_levelState);
            LevelNumber.SetEffectColor(data.OutlineColor);
            UpdateStars();
        }

        private void UpdateStars()
        {
            // Stars show only for Available levels, not for the Current or Unavailable ones.
            StarsParent.SetActive(_levelState == LevelState.Available);
            var starsCount = UserDataHolder.GetStarsForLevel(_season, _level, global::LevelType.Normal);
            // Turns on the first starsCount of three stars, so Stars needs at least three entries.
            for(var i = 0; i < 3; i++)
            {
                Stars[i].SetActive(i < starsCount);
            }
        }       
    }

    public class LevelParams : BaseLevelParams
    {
        public LevelParams(int season, int level, LevelState levelState, Action<int> clickCallback, Action downCallback) : base(level, levelState, clickCallback, downCallback)
        {
            Season = season;
        }

        public int Season { get; private set; }
    }

    public class PaywallLevelController : BaseLevelWithSeasonController
    {
        public Animation Animation;
        public GameObject PlinthGroup;
        public GameObject ScrollGroup;
        
        public override void Initialize(BaseLevelParams @params)
        {
            base.Initialize(@params);
        }

        protected override void UpdateGraphics()
        {
            // Opened seasons show the plinth and unopened ones the scroll, whatever the level
            // state.
            var isSeasonOpened = UserDataHolder.IsSeasonOpened(_season);
            ScrollGroup.SetActive(!isSeasonOpened);
            PlinthGroup.SetActive(isSeasonOpened);

            base.UpdateGraphics();
            
            CurrentLevelAnimator.Play("CheckpointKeyAnimation");
            
            // The Animation plays only in the Current state and is stopped otherwise, so a
            // reinitialized marker stops animating.
            if (_levelState == LevelState.Current)
            {
                Animation.Play();
            }
            else
            {
                Animation.Stop();
            }
        }
    }

    /// <summary>
    /// Serializable so Unity can store the StatesData list and edit it in the inspector.
    /// </summary>
    [Serializable]
    public class StateData
    {
        public LevelState LevelState;
        public Color OutlineColor;
        public String SpriteName;
    }

#pragma warning restore 0693
}
