/*
 * Lists how sounds may overlap and names every sound effect, with explicit numbers fixing the
 * values of several members.
 */
namespace Sound
{
	public enum SoundPlayType
	{
		Stackable,
		NonStackable
	}

	public enum SoundType
	{
		BirdCollect,
		BirdJump,
		BombCrossingExplosion,
		BombHorizontalExplosion,
		BombReady,
		BombSimpleExplosion,
		BombSnowflakeExplosion,
		BombSnowflakeReady,
		BombVerticalExplosion,
		/// <summary>
		/// Fixed at 10, so 9 is unused and the members that follow count on from 10. Adding one
		/// member after BombVerticalExplosion takes 9; adding two gives the second the value 10,
		/// the same as BoosterLighting.
		/// </summary>
		BoosterLighting = 10,
		BoosterPick,
		BoosterSelection,
		BoosterTornado,
		Box2Destroy,
		CandyDestroy,
		CandyLayer,
		CatAppear,
		CatCollect,
		CatJump,
		ClayDestroy1,
		ClayDestroy2,
		ClayDestroy3,
		Combo1,
		Combo2,
		Combo3,
		Combo4,
		Combo5,
		Combo6,
		CookieDestroy,
		CookieFall,
		CrystalDestroy,
		DestroyRibbon1,
		DestroyRibbon2,
		GarlandBell,
		GhostEvanesce,
		GhostMove,
		IceDestroy,
		ItemCollect,
		ItemCollectSpecial,
		ItemComplete,
		ItemFall,
		ItemMove,
		ItemMoveFalse,
		ItemPrompt,
		ItemSelect,
		ParrotMoveUpApp,
		/// <summary>
		/// ParrotMoveUpApp is 46, so 47 and 48 stay free and Prompt is 49.
		/// </summary>
		Prompt = 49,
		SandAppear,
		SandDestroy,
		/// <summary>
		/// SandDestroy is 51, so 52 is skipped.
		/// </summary>
		ButtonClick = 53,
		Buy,
		InfoIn,
		InfoOut,
		LevelLose,
		LevelStar1,
		LevelStar2,
		LevelStar3,
		LevelWin,
		LevelWinFireworks,
		/// <summary>
		/// LevelWinFireworks is 62, so 63 is skipped.
		/// </summary>
		LocationSelect = 64,
		MovesFlightStart,
		NewSeason,
		NewSeasonClouds,
		Progress,
		/// <summary>
		/// Progress is 68, leaving 69 and 70 free. Every member after this one is numbered
		/// implicitly, so inserting or reordering below changes the values of all later members.
		/// </summary>
		WindowIn = 71,
		WindowOut,
		RuskinOpen,
		RuskinActive,
		ParrotMoveUpDesapp,
		ScratchLotterySandWindUp,
		ScratchLotteryWin,
		BoosterStorm,
		MetaworldButton,
		BoosterCannonShoot,
		BoosterCannonHit,
		StoneEaterEyes,
		StoneEaterFall,
		StoneEaterFood,
		StoneEaterJoy,
		StoneEaterMouth,
		StoneEaterTongue,
		PlateApp,
		PlateFly,
		WallAppSlot,
		WallStone,
		Rotation,
		DiggerFirstAidKit,
		DiggerTreasure,
		DiggerBite1,
		DiggerBite2,
		DiggerStoneEaterBomb,
		DiggerStoneEaterFallStart,
		DiggerStoneEaterRun1,
		DiggerStoneEaterRun2,
		DiggerStoneEaterUp1,
		DiggerStoneEaterUp2,
		DiggerBlockX1,
		DiggerBlockX2Level1,
		DiggerBlockX2Level0,
		DiggerBlockX3Level2,
		DiggerBlockX3Level1,
		DiggerBlockX3Level0,
		DiggerStoneEaterEnd,
		DiggerDrill,
		DiggerStoneEaterFallEnd,
		DiggerStoneEaterIdleLook,
		DiggerStoneEaterIdleScratch,
		DiggerFireball,
		DiggerBombExplosion,
		DiggerBoosterActivating,
		DiggerDrillStart,
		DiggerDrillEnd,
		/// <summary>
		/// Last member, with the value 119.
		/// </summary>
		DiggerStoneEaterEatBooster
	}
}
