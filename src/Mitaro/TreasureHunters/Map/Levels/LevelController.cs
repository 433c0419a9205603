/*
 * Regular level marker. After the base graphics it plays the current checkpoint animation, shows
 * the level number, tints the outline by state and shows the stars earned.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Mitaro.TreasureHunters.Map.Levels
{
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
			base.UpdateGraphics();
			CurrentLevelAnimator.Play("CurrentCheckpointAnimation");
			// The displayed number is season * 20 + index + 1, so season 1 index 4 shows 25.
			LevelNumber.SetText((_season * 20 + _level + 1).ToString());
			var state = GetStateData(_levelState);
			LevelNumber.SetEffectColor(state.OutlineColor);
			UpdateStars();
		}

		private void UpdateStars()
		{
			// Stars appear only for Available levels, and the Stars list needs at least three
			// entries. With two saved stars, the first two are active.
			StarsParent.SetActive(_levelState == LevelState.Available);
			int starsData = UserDataHolder.GetStarsForLevel(_season, _level, LevelType.Normal);
			for (int i = 0; i < 3; i++)
			{
				Stars[i].SetActive(i < starsData);
			}
		}
	}
}
