/*
 * Level node on the metaworld map. After the base graphics update, it plays the checkpoint
 * animation if an animator is assigned. It also shows a one-based level number outlined in its
 * state's colour.
 */
using System.Collections.Generic;
using Map.Levels;
using UnityEngine;

namespace Metaworld.Levels
{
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
				CurrentLevelAnimator.Play("CurrentCheckpointAnimation");

			if (LevelNumber != null)
			{
				// The display is one-based: index 0 shows "1", index 4 shows "5".
				LevelNumber.SetText((_level + 1).ToString());
				StateData stateData = GetStateData(_levelState);
				LevelNumber.SetEffectColor(stateData.OutlineColor);
			}
		}
	}
}
