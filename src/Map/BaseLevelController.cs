/*
 * Base for a map level marker. Initialize stores the season, level, state and click callback, then
 * draws the marker, and subclasses extend UpdateGraphics. The sprite comes from the StateData
 * entry whose LevelState matches the current state. A click reaches the callback with the level
 * index unless the level is unavailable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Map
{
    [Serializable]
    public class StateData
    {
        public LevelState LevelState;
        public Color OutlineColor;
        public string SpriteName;
    }

    public class BaseLevelController : MonoBehaviour
    {
        /// <summary>
        /// Maps each level state to an outline color and a sprite name. Every state that is used
        /// needs an entry, because GetStateData returns null when none matches and UpdateGraphics
        /// reads the result without a check.
        /// </summary>
        public List<StateData> StatesData = new List<StateData>();
        
        public tk2dSpriteAnimator CurrentLevelAnimator;
        public tk2dSprite Sprite;
        public tk2dUITweenItem TweenItem;
        protected Action<int> _clickCallback;
        protected LevelState _levelState;
        protected int _season;
        protected int _level;

        public virtual void Initialize(int season, int level, LevelState levelState, Action<int> clickCallback)
        {
            _clickCallback = clickCallback;
            _levelState = levelState;
            _season = season;
            _level = level;
            UpdateGraphics();
        }

        protected virtual void UpdateGraphics()
        {
            CurrentLevelAnimator.gameObject.SetActive(_levelState == LevelState.Current);
            StateData data = GetStateData(_levelState);
            Sprite.SetSprite(data.SpriteName);
            TweenItem.enabled = _levelState != LevelState.Unavailable;
        }

        protected void MouseClick()
        {
            if (_levelState == LevelState.Unavailable)
                return;
            
            _clickCallback.Invoke(_level);
        }

        /// <summary>
        /// A linear scan that returns the first entry with a matching state, so with duplicate
        /// states the earlier entry wins.
        /// </summary>
        protected StateData GetStateData(LevelState levelState)
        {
            foreach (var data in StatesData)
            {
                if (data.LevelState == levelState)
                    return data;
            }
            
            return null;
        }
    }
}
