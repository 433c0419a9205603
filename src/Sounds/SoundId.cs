/*
 * Sound ids with fixed numbers. They start at 2, so 0 and 1 name no sound, and 5, 9, 14, 30, 37,
 * 39, 46 to 49, 52, 63, 69, 70 and 75 are also unnamed. A member without a value takes the
 * previous value plus one, so adding a member mid-run renumbers everything after it up to the next
 * explicit value.
 */
namespace Sounds
{
	public enum SoundId
	{
					CrossExplosion = 2,
					LongHorizontalExplosion,
					ChangingSuperId,
					SuperLongExplosion = 6,
					ChangingSuperIdToSuperLong = 7,
					/// <summary>
					/// Follows the explicit 7, so it is 8.
					/// </summary>
					LongVerticalExplosion,

					LineBonus = 10,
					SingleBonus = 11,
					BonusSelection = 12,
					MixerBonus = 13,

					CloverDestroy = 15,
					/// <summary>
					/// CloverDamage is 16, and the run continues unbroken to MedallionDestroy at
					/// 29.
					/// </summary>
					CloverDamage,
					CatAppear,
					CatDestroy,
					CatJump,
					PlateDestroy1,
					PlateDestroy2,
					PlateDestroy3,
					Combo1,
					Combo2,
					Combo3,
					Combo4,
					Combo5,
					Combo6,
					MedallionDestroy,
					RuneDestroy = 31,
					ChainDestroy1,
					ChainDestroy2,
					Totem,
					SpiritDestroy,
					SpiritMove,
					TaskCollect = 38,
					TaskComplete = 40,
					/// <summary>
					/// ItemFall is 41, and the swap group below continues at 42 to 45.
					/// </summary>
					ItemFall,

					ItemSwap,
					ItemSecondSwap,
					ItemPrompt,
					ItemSelect,

					SandAppear = 50,
					SandDestroy,
					ButtonClick = 53,
					Buy,
					InfoIn,
					InfoOut
					, LevelDefeat,
					LevelStar1,
					LevelStar2,
					LevelStar3,
					LevelWin,
					/// <summary>
					/// LevelWinFireworks is 62, so 63 stays unnamed before LocationSelect.
					/// </summary>
					LevelWinFireworks,

					LocationSelect = 64,
					MoveToScore,

					NewSeason = 66,
					NewSeasonClouds = 67,
					Champion = 68,

					WindowIn = 71,

					WindowOut = 72,

					SphereOpen = 73,
					SphereGlow = 74,

					ScratchLotterySandWindUp = 76,
					ScratchLotteryWin = 77,
					BoosterStorm = 78,
					/// <summary>
					/// No explicit values follow BoosterStorm (78), so this run counts on to
					/// PortalCrystalStone at 136.
					/// </summary>
					MetaworldButton,
					BoosterCannonShoot,
					BoosterCannonHit,
					StoneEaterEyes,
					StoneEaterFall,
					StoneEaterFood,
					StoneEaterJoy,
					StoneEaterMouth,
					StoneEaterTongue,
					TreasureApp,
					TreasureFly,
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
					DiggerStoneEaterEatBooster,
					BugMove,
					BugGlow,
					ChestBreak,
					ChestKeyBreak,
					ChestOpen,
					OwlGlow,
					OwlApp,
					OwlFly,
					OwlMove,
					ParrotMove,
					ParrotApp,
					ParrotFly,
					Liana,
					Tina,
					PortalCrystalButton,
					PortalCrystalLight,
					/// <summary>
					/// C# allows a trailing comma after the last member; it adds no value.
					/// </summary>
					PortalCrystalStone,
	}
}
