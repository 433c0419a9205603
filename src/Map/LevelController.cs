/*
 * Draws a regular level marker. On top of the base sprite, it plays the current-level animation
 * and writes the level number in the state's outline color. While the level is available, it also
 * shows up to three stars from saved user data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Map.Levels;

namespace Map
{
    public class LevelController : BaseLevelController
    {
        public List<GameObject> Stars = new List<GameObject>();
        public TextMeshController LevelNumber;
        public GameObject StarsParent;

        public override void Initialize(int season, int level, LevelState levelState, Action<int> clickCallback)
        {
            base.Initialize(season, level, levelState, clickCallback);
        }

        protected override void UpdateGraphics()
        {
            base.UpdateGraphics();
            CurrentLevelAnimator.Play("CurrentCheckpointAnimation");
            // The number shown is season × 20 + level + 1, so season 1, level 0 shows 21.
            LevelNumber.SetText((_season * 20 + _level + 1).ToString());

            var data = GetStateData(_levelState);
            LevelNumber.SetEffectColor(data.OutlineColor);

            UpdateStars();
        }

        private void UpdateStars()
        {
            StarsParent.SetActive(_levelState == LevelState.Available);
            int starsAmount = UserDataHolder.GetStarsForLevel(_season, _level);
            // Star i is shown when i is less than the saved count, so 2 stars shows the first two
            // and hides the third; Stars must hold at least three entries.
            for (int i = 0; i < 3; i++)
            {
                Stars[i].SetActive(i < starsAmount);
            }
        }
    }
}
