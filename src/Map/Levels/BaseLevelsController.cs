/*
 * Shared base for map level controllers. It holds the LevelsView, looks up a level's position and
 * map offset by index, and tells clicks apart from drags. LevelDown records the pointer position
 * at press, and IsLevelClickAvailable compares the current pointer against it.
 */
using System;
using UnityEngine;
using Zenject;
using Vector3 = UnityEngine.Vector3;

#pragma warning disable 0693

namespace Map.Levels
{
    public abstract class BaseLevelsController : ILevelsController, IInitializable, IDisposable
    {
        private const float MAX_TOUCH_OFFSET = 40f;
        
        protected readonly LevelsView _view;

        public BaseLevelsController(LevelsView view)
        {
            _view = view;
        }

        public abstract void InitializeLevels(BaseLevelsParams @params);
        protected abstract void InitializeLevels(LevelState levelState);
        protected abstract void LevelClick(int level);
        
        private Vector2 _onMouseDownPosition;
        protected bool IsLevelClickAvailable
        {
            get
            {
                // Uses Manhattan distance: a press at (100,100) and a release at (130,115) give 30
                // + 15 = 45, which is over 40, so the click counts as a drag.
                var vector = Input.mousePosition.ToV2() - _onMouseDownPosition;
                var offset = Mathf.Abs(vector.x) + Mathf.Abs(vector.y);
                return offset <= MAX_TOUCH_OFFSET;
            }
        }

        public virtual void Initialize()
        {
        }

        public virtual void Dispose()
        {
        }

        public Vector3 GetPositionForLevel(int level)
        {
            // The level is a zero-based index into the view's list, and an index outside the list
            // throws.
            return _view.Levels[level].LevelController.transform.localPosition;
        }

        public float GetMapOffsetForLevel(int level)
        {
            return _view.Levels[level].MapOffset;
        }

        protected virtual void LevelDown()
        {
            _onMouseDownPosition = Input.mousePosition;
        }
    }

    public abstract class BaseLevelsParams
    {
        
    }
}
