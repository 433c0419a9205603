/*
 * Initializes a level marker that also needs its season. The argument must be LevelParams, because
 * the as cast yields null for any other type.
 */
using UnityEngine;

namespace Mitaro.TreasureHunters.Map.Levels
{
	public class BaseLevelWithSeasonController : BaseLevelController
	{
		protected int _season;

		public override void Initialize(BaseLevelParams @params)
		{
			var levelParams = @params as LevelParams;
			_clickCallback = levelParams.ClickCallback;
			_downCallback = levelParams.DownCallback;
			_levelState = levelParams.LevelState;
			_season = levelParams.Season;
			_level = levelParams.Level;

			UpdateGraphics();
		}
	}
}
