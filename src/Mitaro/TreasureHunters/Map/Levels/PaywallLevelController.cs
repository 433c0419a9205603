/*
 * Paywall marker. It shows the scroll group while its season is not opened and the plinth group
 * once it is, then applies the base state graphics. It plays the key animation on the
 * current-level animator and runs its own Animation only while the level is Current.
 */
using UnityEngine;

namespace Mitaro.TreasureHunters.Map.Levels
{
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

			var seasonIsOpened = UserDataHolder.IsSeasonOpened(_season);
			ScrollGroup.SetActive(!seasonIsOpened);
			PlinthGroup.SetActive(seasonIsOpened);
			
			base.UpdateGraphics();
			CurrentLevelAnimator.Play("CheckpointKeyAnimation");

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
}
