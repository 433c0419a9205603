/*
 * Drives one level marker on the map. Initialize copies the level number, state and two callbacks
 * from BaseLevelParams. UpdateGraphics then picks the sprite for that state from StatesData, shows
 * the current-level animator only for Current, and disables the tween item for Unavailable. Mouse
 * down and click go to the callbacks unless the level is Unavailable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Mitaro.TreasureHunters.Map.Levels
{
	public class BaseLevelController : MonoBehaviour
	{
		public List<StateData> StatesData = new List<StateData>();
		public tk2dSpriteAnimator CurrentLevelAnimator;
		public tk2dSprite Sprite;
		public tk2dUITweenItem TweenItem;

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
			// StatesData needs an entry for every state in use, because a missing entry yields
			// null and is dereferenced on the next line.
			var stateData = GetStateData(_levelState);
			Sprite.SetSprite(stateData.SpriteName);
			TweenItem.enabled = _levelState != LevelState.Unavailable;
		}

		protected void MouseClick()
		{
			if (_levelState == LevelState.Unavailable)
			{
				return;
			}
			// Passes the level index, so one shared callback can serve every marker.
			_clickCallback(_level);
		}

		protected void MouseDown()
		{
			if (_levelState == LevelState.Unavailable)
			{
				return;
			}
			_downCallback();
		}

		protected StateData GetStateData(LevelState levelState)
		{
			foreach (var stateData in StatesData)
			{
				if (stateData.LevelState == levelState)
				{
					return stateData;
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
}
