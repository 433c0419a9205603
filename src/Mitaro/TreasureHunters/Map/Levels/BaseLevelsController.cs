/*
 * Base for the map's level list controller. It reads level positions and map offsets from
 * LevelsView by level index. It accepts clicks only when the pointer moved little since the press
 * recorded in LevelDown.
 */
using System;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Map.Levels
{
	public abstract class BaseLevelsController : ILevelsController, IInitializable, IDisposable
	{
		private const float MAX_TOUCH_OFFSET = 40f;

		protected readonly LevelsView _view;

		private Vector2 _onMouseDownPosition;

		public BaseLevelsController(LevelsView view)
		{
			_view = view;
		}

		protected bool IsLevelClickAvailable
		{
			get
			{
				// Adds the absolute x and y movement in pixels. A press at (100, 100) released at
				// (130, 115) moves 45, which is above 40, so the click is refused.
				var delta = (Vector2)Input.mousePosition - _onMouseDownPosition;
				var d = Mathf.Abs(delta.x) + Mathf.Abs(delta.y);
				return d <= MAX_TOUCH_OFFSET;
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
			return _view.Levels[level].LevelController.transform.localPosition;
		}

		public float GetMapOffsetForLevel(int level)
		{
			return _view.Levels[level].MapOffset;
		}

		public abstract void InitializeLevels(BaseLevelsParams @params);

		protected abstract void InitializeLevels(LevelState levelState);

		protected abstract void LevelClick(int level);

		protected virtual void LevelDown()
		{
			_onMouseDownPosition = Input.mousePosition;
		}
	}
}
