/*
 * Sound identifiers, mostly numbered implicitly but pinned in places. The values 9, 47, 48, 52,
 * 63, 69 and 70 are unused, and PlateFly ends the list at 89.
 */
namespace Mitaro.TreasureHunters.Sound {
	public enum SoundType {
		BirdCollect, BirdJump, BombCrossingExplosion, BombHorizontalExplosion, BombReady, BombSimpleExplosion, BombSnowflakeExplosion, BombSnowflakeReady, BombVerticalExplosion, 
		/// <summary>
		/// BoosterLighting is fixed at 10, so CatJump is 19. Inserting a member here shifts every
		/// name up to Prompt.
		/// </summary>
		BoosterLighting = 10, BoosterPick, BoosterSelection, BoosterTornado, Box2Destroy, CandyDestroy, CandyLayer, CatAppear, CatCollect, CatJump,
		ClayDestroy1, ClayDestroy2, ClayDestroy3, Combo1, Combo2, Combo3, Combo4, Combo5, Combo6, CookieDestroy, CookieFall, CrystalDestroy, DestroyRibbon1,
		DestroyRibbon2, GarlandBell, GhostEvanesce, GhostMove, IceDestroy, ItemCollect, ItemCollectSpecial, ItemComplete, ItemFall, ItemMove, ItemMoveFalse,
		/// <summary>
		/// ParrotMoveUpApp is 46, so adding three members after it would reach 49 and share that
		/// value with Prompt without any error.
		/// </summary>
		ItemPrompt, ItemSelect, ParrotMoveUpApp, Prompt = 49, SandAppear, SandDestroy, ButtonClick = 53, 
		
		Buy, InfoIn, InfoOut, LevelLose, LevelStar1, LevelStar2, LevelStar3, LevelWin, LevelWinFireworks, LocationSelect = 64, MovesFlightStart,
		NewSeason, NewSeasonClouds, Progress, 
		WindowIn = 71, WindowOut, RuskinOpen, RuskinActive, ParrotMoveUpDesapp, ScratchLotterySandWindUp, ScratchLotteryWin, BoosterStorm, MetaworldButton,
        BoosterCannonShoot, BoosterCannonHit, 
        StoneEaterEyes, StoneEaterFall,StoneEaterFood, StoneEaterJoy, StoneEaterMouth, StoneEaterTongue,
        PlateApp, PlateFly
	}
}
