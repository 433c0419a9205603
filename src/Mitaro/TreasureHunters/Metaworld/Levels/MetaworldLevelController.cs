/*
 * Level marker on the metaworld map that extends the base level graphics. It plays the
 * current-checkpoint animation when an animator is assigned. When a number label is present, it
 * shows the level number and sets the label's outline color from the style data for the level's
 * state.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Mitaro.TreasureHunters.Metaworld.Levels
{
    using Map.Levels;

    public class MetaworldLevelController : BaseLevelController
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

            if (CurrentLevelAnimator != null)
            {
                CurrentLevelAnimator.Play("CurrentCheckpointAnimation");
            }

            if (LevelNumber != null)
            {
                // Levels are zero-based internally, so index 0 is displayed as 1.
                LevelNumber.SetText((_level + 1).ToString());

                var levelStateData = GetStateData(_levelState);
                LevelNumber.SetEffectColor(levelStateData.OutlineColor);
            }
        }
    }
}
