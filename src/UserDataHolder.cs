/*
 * Gives static access to the one loaded UserData profile. It answers progress queries, records
 * level results, try counters and purchases, and merges progress with server sync data.
 * LoadUserData must run before almost every other member, because most of them use the profile
 * without a null check. The constructor stores the injected controllers in static fields so the
 * static methods can reach lives, coins and the current metaworld. Most methods that change the
 * profile call WriteUserData to save it at once. SetLastSocialType, SetLastSocialUserId,
 * ResetUserProgress and ChangeLocalData only change memory, so their changes are saved by the next
 * write.
 */
using System;

using CodeStage.AntiCheat.ObscuredTypes;

using Developer;

using Game.MovesPurchasing;
using Game.Tutorial;

using JsonObject;

using Mixer.Amim;

using Mixer.View;
using Mixer.View.MixingProcess;

using PlayerData;

using Scenes;

using ServerDataModel;

using UnityEngine;

using Zenject;
using Bonuses;


public class UserDataHolder : IInitializable
{
	public static UserOptions Options;
	public static bool IsMenuLogoAnimated;
	
	private static SceneParamsHolder _sceneParamsHolder;
	
	private static IMovesPurchasesController _movesPurchasesController;
	private static Lives.ILivesController _livesController;
	private static Currency.ICoinsController _coinsController;
	private static Metaworld.IMetaworldController _metaworldController;

	/// <summary>
	/// The shared profile. It is null until LoadUserData runs and is replaced by each later call.
	/// </summary>
	private static UserData _userData;
	
	public UserDataHolder 
	(
		SceneParamsHolder sceneParamsHolder, 
		IMovesPurchasesController movesPurchasesController,
		Lives.ILivesController livesController,
		Currency.ICoinsController coinsController,
		Metaworld.IMetaworldController metaworldController
	)
	{
		// These are static, so the controllers from the most recently constructed instance serve
		// all static callers.
		_sceneParamsHolder = sceneParamsHolder;
		_movesPurchasesController = movesPurchasesController;
		_livesController = livesController;
		_coinsController = coinsController;
		_metaworldController = metaworldController;
	}
	
	public void Initialize()
	{
		EventSubscriptions.Add<EventHandlers.User.OnApplicationUnpausedEventHandler>();
	}

	/// <summary>
	/// Walks the seasons in order and stops at the first one whose paywall is not won. For that
	/// season, the level is one past the highest scored level, not a count of scored levels.
	/// Example: season 0's paywall is won, and in season 1 levels 0 to 4 have a score → season 1,
	/// level 5. If every paywall is won, the last season's values are returned.
	/// </summary>
	public static OpenedLevelWithSeasonData GetOpenedLevel()
	{
		if(_userData == null || _userData.Seasons == null) return null;
		var levelCount = 0;
		var seasonCount = 0;
		var res = new OpenedLevelWithSeasonData();
		for (int i = 0; i < _userData.Seasons.Length; i++)
		{
			levelCount = 0;
			for (int j = 0; j < _userData.Seasons[i].Levels.Length; j++)
			{
				if (_userData.Seasons[i].Levels[j].Score > 0)
				{
					levelCount = (j+1);
				}
			}
			seasonCount = i;
			if (!_userData.Seasons[i].PaywallLevel.IsWin)
				break;
		}
		res.OpenedLevel = levelCount;
		res.OpenedSeason = seasonCount;
		return res;
	}

	/// <summary>
	/// Counts the scored metaworld levels, unlike GetOpenedLevel, which uses the position of the
	/// last scored level. Returns null for level types without a metaworld.
	/// </summary>
	public static OpenedLevelData GetMetaworldOpenedLevel(LevelType levelType)
	{
		if(_userData == null) return null;
		var metaworldProgress = GetMetaworldProgress(levelType);
		if(metaworldProgress == null) return null;
		var res         = new OpenedLevelData();
		var levelCount  = 0;

		for (int i = 0; i < metaworldProgress.Levels.Length; i++)
		{
			if (metaworldProgress.Levels[i].Score > 0)
			{
				levelCount++;
			}
		}
		res.OpenedLevel = levelCount;
		return res;
	}

	/// <summary>
	/// levelType must be Metaworld or MetaworldV2, because the progress object is used without a
	/// null check. The level's score and win count are overwritten, and stars are set to 3,
	/// whatever their earlier values.
	/// </summary>
	public static void OpenMetaworldLevel(LevelType levelType, int level, int score)
	{
        var metaworldProgress = GetMetaworldProgress(levelType);

		metaworldProgress.Levels[level].Score = score;
		metaworldProgress.Levels[level].Stars = 3;
		metaworldProgress.Levels[level].Win   = 1;

        WriteUserData();
	}

	/// <summary>
	/// Only the metaworld the controller reports as current is reset. Each level is replaced with a
	/// new object, so the try counters, revision, bundle and balance return to their defaults too.
	/// </summary>
	public static void ResetMetaworldProgress()
	{
		if(_userData == null) return;

		var metaworldProgress = GetMetaworldProgress(_metaworldController.GetLevelTypeForCurrentMetaworld());

        if (metaworldProgress == null) return;

		for (int i = 0; i < metaworldProgress.Levels.Length; i++)
		{
			metaworldProgress.Levels[i] = new PlayerData.Level();
		}

        WriteUserData();
	}

	public static bool IsPaywallLevelCompleted(int season)
	{
		return _userData.Seasons[season].PaywallLevel.IsWin;
	}

	/// <summary>
	/// Returns the same flag as IsPaywallLevelCompleted: whether this season's paywall has been
	/// won.
	/// </summary>
	public static bool IsSeasonOpened(int season)
	{
		return _userData.Seasons[season].PaywallLevel.IsWin;
	}

	/// <summary>
	/// PayWall has no case here. It falls to the default, which logs and returns 0.
	/// </summary>
	public static int GetStarsForLevel(int season, int level, LevelType levelType)
	{
		switch (levelType)
		{
		case LevelType.Normal:
			return _userData.Seasons [season].Levels [level].Stars;
		case LevelType.Metaworld:
			return _userData.Metaworld.Levels [level].Stars;
        case LevelType.MetaworldV2:
            return _userData.MetaworldV2.Levels[level].Stars;
		default:
			Log.Info("No implementation for " + levelType, LogContext.Default);
			break;
		}
		return 0;
	}

	/// <summary>
	/// Only the regular levels are added up; the paywall level holds no stars.
	/// </summary>
	public static int GetStarsForSeason(int season)
	{
		var i = 0;
		for (int m = 0; m < _userData.Seasons[season].Levels.Length; m++)
		{
			i += _userData.Seasons [season].Levels [m].Stars;
		}
		return i;
	}

	/// <summary>
	/// Covers the regular season levels only. Metaworld stars are not included.
	/// </summary>
	public static int GetTotalStars()
	{
		if(_userData == null || _userData.Seasons == null) return 0;
		var i = 0;
		for (int m = 0; m < _userData.Seasons.Length; m++)
		{
			for (int n = 0; n < _userData.Seasons[m].Levels.Length; n++)
			{
				i += _userData.Seasons[m].Levels[n].Stars;
			}
		}
		return i;
	}

	/// <summary>
	/// Works only for level types GetLevel resolves; for any other type, GetLevel returns null and
	/// this call throws.
	/// </summary>
	public static int GetLevelTryCount(int season, int level, LevelType levelType)
	{
		return GetLevel<PlayerData.Level>(season, level, levelType).LevelTryCount;
	}
    
    /// <summary>
    /// The `as T` cast gives null when the stored object is not a T. For example,
    /// GetLevel&lt;PaywallLevel&gt; with LevelType.Normal returns null, because regular levels are
    /// plain Level objects.
    /// </summary>
    public static T GetLevel<T>(int season, int level, LevelType levelType)
		where T : PlayerData.Level
	{
		switch (levelType)
		{
			case LevelType.Normal:
				return _userData.Seasons[season].Levels[level] as T;
			case LevelType.PayWall:
				return _userData.Seasons[season].PaywallLevel as T;
            case LevelType.MetaworldV2:
			case LevelType.Metaworld:
				return GetMetaworldProgress(levelType).Levels[level] as T;
			default:
				return default(T);
		}
	}

	/// <summary>
	/// Regular and metaworld levels count as passed when they have any score. The paywall counts as
	/// passed by its win flag.
	/// </summary>
	public static bool IsLevelPassed(int season, int level, LevelType levelType)
	{
		switch (levelType)
		{
			case LevelType.Normal:
				return _userData.Seasons[season].Levels[level].Score > 0;
			case LevelType.PayWall:
				return _userData.Seasons[season].PaywallLevel.IsWin;
		    case LevelType.MetaworldV2:
			case LevelType.Metaworld:
				return GetMetaworldProgress(levelType).Levels[level].Score > 0;
			default:
				Debug.LogError("Wrong data for level: season " + season + ", level " + level + ", levelType " + levelType);
				return false;
		}
	}

	/// <summary>
	/// The paywall level has no score here and always gives 0.
	/// </summary>
	public static int GetScoreForLevel(int season, int level, LevelType levelType)
	{
		switch (levelType)
		{
			case LevelType.Normal:
				return _userData.Seasons[season].Levels[level].Score;
            case LevelType.MetaworldV2:
			case LevelType.Metaworld:
				return GetMetaworldProgress(levelType).Levels[level].Score;
			default:
				return 0;
		}
	}
	
	[Obsolete("Use CoinsController instead.")]
	public static int GetCoins()
	{
		if (_userData != null)
		{
			return _userData.Coins;
		}
		return 0;
	}
	
	[Obsolete("Use " + nameof(BonusesController) + " instead.")]
	public static int GetBonus(BonusType type)
	{
		if (_userData != null)
		{
			switch (type)
			{
			case BonusType.Line:
				return _userData.LineBonus;
			case BonusType.Single:
				return _userData.SingeBonus;
			case BonusType.Mixer:
				return _userData.MixerBonus;
			}
		}
		return 0;
	}

	/// <summary>
	/// This replaces the profile reference. Level objects fetched earlier through GetLevel still
	/// belong to the old profile.
	/// </summary>
	public static void LoadUserData()
	{
		_userData = PlayerPrefsSaver.ReadUserData();
	}

	public static void WriteUserData()
	{
		PlayerPrefsSaver.WriteUserData(_userData);
	}

	/// <summary>
	/// The counters restart in a chain: a new revision restarts the revision, bundle and balance
	/// counters, and a new bundle restarts the bundle and balance counters. On a new revision,
	/// BundleTryCount is set to 0, and the following bundle check then makes it 1 either way;
	/// balance works the same way. Example: with the same revision and bundle and a balance going
	/// from 3 to 4, the revision and bundle counters each rise by one and the balance counter
	/// becomes 1. An unhandled levelType leaves lvl null, and the call throws.
	/// </summary>
	public static void UpdateTryCounters(int season, int level, LevelType levelType, int balance, string bundle)
	{
		PlayerData.Level lvl = null;
		switch (levelType)
		{
			case LevelType.Normal:
				lvl = _userData.Seasons[season].Levels[level];
				break;
			case LevelType.PayWall:
				lvl = _userData.Seasons[season].PaywallLevel;
				break;
			case LevelType.Metaworld:
            case LevelType.MetaworldV2:
				lvl = GetMetaworldProgress(levelType).Levels[level];
				break;
		}

		lvl.LevelTryCount++;

		if (lvl.Revision != ApplicationInfo.Revision)
		{
			lvl.Revision = ApplicationInfo.Revision;
			lvl.RevisionTryCount = 1;
			lvl.BundleTryCount = 0;
			lvl.BalanceTryCount = 0;
		}
		else
		{
			lvl.RevisionTryCount++;
		}

		if (lvl.Bundle != bundle)
		{
			lvl.Bundle = bundle;
			lvl.BundleTryCount = 1;
			lvl.BalanceTryCount = 0;
		}
		else
		{
			lvl.BundleTryCount++;
		}

		if (lvl.Balance != balance)
		{
			lvl.Balance = balance;
			lvl.BalanceTryCount = 1;
		}
		else
		{
			lvl.BalanceTryCount++;
		}

		WriteUserData();
	}

	/// <summary>
	/// Only a win changes and saves data; a loss returns an empty result. Score and stars are each
	/// kept as the best value so far, independently of each other. Win counts victories.
	/// </summary>
	public static EndBattleResult EndBattle(LevelEndData data)
	{
		var endBattleResult = new EndBattleResult();
		if (data.IsWin)
		{//win
			endBattleResult.levelWinData = data;
			switch (data.LevelType)
			{
				case LevelType.Normal:
					// IsFirstWin is checked before the score is updated, so it reflects the stored
					// state before this battle.
					if (_userData.Seasons[data.Season].Levels[data.Level].Score == 0)
					{
						endBattleResult.IsFirstWin = true;
					}
					// Level is a zero-based index, so 19 is the last of the 20 levels in a season.
					// In the metaworld branch, 5 is the last of 6.
					if (data.Level == 19)
					{
						endBattleResult.LastLevelInSeason = true;
					}

					if (data.Stars > _userData.Seasons[data.Season].Levels[data.Level].Stars)
					{
						_userData.Seasons[data.Season].Levels[data.Level].Stars = data.Stars;
					}
					if (data.Points > _userData.Seasons[data.Season].Levels[data.Level].Score)
					{
						_userData.Seasons[data.Season].Levels[data.Level].Score = data.Points;
					}
					_userData.Seasons[data.Season].Levels[data.Level].Win++;

					// Adds one life only below 5, so 4 becomes 5 and 5 stays 5. Metaworld wins
					// give no life.
					if (_livesController.GetLivesCount() < 5)
					{
						_livesController.IncreaseLives(1);
					}

					break;
				case LevelType.PayWall:

					_userData.Seasons[data.Season].PaywallLevel.IsWin = true;

					if (_livesController.GetLivesCount() < 5)
					{
						_livesController.IncreaseLives(1);
					}

					break;
				case LevelType.Metaworld:
                case LevelType.MetaworldV2:
					var metaworldSeason = GetMetaworldProgress(data.LevelType);
					if (metaworldSeason.Levels[data.Level].Score == 0)
					{
						endBattleResult.IsFirstWin = true;
					}
					if (data.Level == 5)
					{
						endBattleResult.LastLevelInSeason = true;
					}

					if (data.Stars > metaworldSeason.Levels[data.Level].Stars)
					{
						metaworldSeason.Levels[data.Level].Stars = data.Stars;
					}
					if (data.Points > metaworldSeason.Levels[data.Level].Score)
					{
						metaworldSeason.Levels[data.Level].Score = data.Points;
					}
					metaworldSeason.Levels[data.Level].Win++;

					break;
			}
			WriteUserData();
		}
		return endBattleResult;
	}

	public static void RefreshDataAfterUnpause()
	{
	}

	/// <summary>
	/// Rebuilds all seasons, which first erases all regular progress and paywall wins. season is a
	/// count: seasons with index below season - 1 are filled completely and get their paywall won.
	/// The season at index season - 1 gets only its first `level` levels. Example: season=2,
	/// level=5 gives season 0 complete with its paywall won, and levels 0 to 4 of season 1. That
	/// last season's paywall is won only when level is 20 and isUnlockPaywall is true.
	/// </summary>
	public static void CheatOpenLevel(int season, int level, bool isUnlockPaywall)
	{
		_userData.Seasons = new SeasonWithPaywall[51];
		for (int i = 0; i < _userData.Seasons.Length; i++)
		{
			_userData.Seasons[i] = new SeasonWithPaywall(20);
		}
		for (int i = 0; i < season; i++)
		{
			if (season > 1 && i + 1 < season)
			{
				_userData.Seasons[i].PaywallLevel.IsWin = true;
			}
			for (int j = 0; j < _userData.Seasons[i].Levels.Length; j++)
			{
				if ((i + 1 >= season && j >= level))
				{
					break;
				}
				_userData.Seasons[i].Levels[j].Score = 1;
				_userData.Seasons[i].Levels[j].Stars = 3;
				_userData.Seasons[i].Levels[j].Win = 33;
				_userData.Seasons[i].Levels[j].LevelTryCount = 1;
			}
		}
		if (level == 20)
    	{
    		if (isUnlockPaywall)
    		{
    			_userData.Seasons[season-1].PaywallLevel.IsWin = true;
    		}
		}
	    WriteUserData();

        Log.Info($"{season} season, {level} level unlocked" + (level == 20 && isUnlockPaywall ? ", paywall unlocked" : string.Empty), LogContext.Default);
	}

	/// <summary>
	/// Replaces the metaworld's levels with six new ones and marks the first `level` of them as
	/// won. level must therefore be at most 6, and levelType must be a metaworld type.
	/// </summary>
	public static void CheatOpenMetaworldLevel(LevelType levelType, int level)
	{
	    var metaworldProgress = GetMetaworldProgress(levelType);

        metaworldProgress.Levels = new PlayerData.Level[6];

        for (int i = 0; i < metaworldProgress.Levels.Length; i++)
        {
            metaworldProgress.Levels[i] = new PlayerData.Level();
        }

        for (int i = 0; i < level; i++)
	    {
	        metaworldProgress.Levels[i].Score = 1;
            metaworldProgress.Levels[i].Stars = 3;
            metaworldProgress.Levels[i].Win = 1;
            metaworldProgress.Levels[i].LevelTryCount = 1;
	    }

        WriteUserData();

        Log.Info($"{level} metaworld level unlocked", LogContext.Default);
	}

	/// <summary>
	/// Sets the coin balance to count through the coins controller, which saves it and reports the
	/// change.
	/// </summary>
	public static void CheatCoins(int count)
	{
		int current = _coinsController.GetCoinsCount();
		// When count equals the current balance, neither branch runs and only the log line is
		// written.
		if (count > current)
		{
			_coinsController.IncreaseCoinsCount(count - current);
		}
		else if (count < current)
		{
			_coinsController.DecreaseCoinsCount(current - count);
		}

		Log.Info($"{count} coins set", LogContext.Default);
	}

	/// <summary>
	/// Sets the lives count to count through the lives controller, one life at a time downwards.
	/// </summary>
	public static void CheatLives(int count)
	{
		int current = _livesController.GetLivesCount();
		if (count > current)
		{
			_livesController.IncreaseLives(count - current);
		}
		// Lives go down one call at a time. Example: going from 5 to 2 makes three DecreaseLives
		// calls.
		for (; current > count; current--)
		{
			_livesController.DecreaseLives();
		}

		Log.Info($"{count} lives set", LogContext.Default);
	}

	public static void LoadOptions()
	{
		Options = PlayerPrefsSaver.ReadUserOptions();
	}

	public static void SaveOptions()
	{
		PlayerPrefsSaver.WriteUserOptions(Options);
	}

	[Obsolete("Use daily bonus controller instead.")]
	public static int GetEverdayGiftData()
	{
		return _userData.DayGift;
	}

	/// <summary>
	/// Returns false only while the player is in season 0 with an opened level below 5. Season 0
	/// level 4 gives false; season 0 level 5 and season 1 level 0 both give true. This needs loaded
	/// data, because GetOpenedLevel returns null without it.
	/// </summary>
	public static bool IsCrossPromoAvailable()
	{
		var levelData = GetOpenedLevel();
		if (levelData.OpenedSeason <= 0 && levelData.OpenedLevel < 5)
		{
			return false;
		}
		else
		{
			return true;
		}
	}

	/// <summary>
	/// A paid opening takes 700 coins through the coins controller. The balance is not checked
	/// here.
	/// </summary>
	public static void OpenSeason(int season, bool free)
	{
		_userData.Seasons[season].PaywallLevel.IsWin = true;
		if (!free)
		{
			_coinsController.DecreaseCoinsCount(700);
		}
		WriteUserData();
	}

	public static void SetLastSocialType(Social.SocialNetworkType type)
	{
		_userData.LastSocialType = type;
	}

	public static void SetLastSocialUserId(string uid)
	{
		_userData.LastSocialUserId = uid;
	}

	public static Social.SocialNetworkType GetLastSocialType()
	{
		return _userData.LastSocialType;
	}
	
	public static string GetLastSocialUserId()
	{
		return _userData.LastSocialUserId;
	}
	
	/// <summary>
	/// Clears score, tries, stars, wins and paywall flags. It keeps the revision, bundle and
	/// balance counters and the metaworld progress, and it does not save.
	/// </summary>
	public static void ResetUserProgress()
	{
        Debug.LogError("ResetUserProgress");

		for (int i = 0; i < _userData.Seasons.Length; i++)
		{
			_userData.Seasons[i].PaywallLevel.IsWin = false;
			for (int j = 0; j < _userData.Seasons[i].Levels.Length; j++)
			{
				_userData.Seasons[i].Levels[j].Score = 0;
				_userData.Seasons[i].Levels[j].LevelTryCount = 0;
				_userData.Seasons[i].Levels[j].Stars = 0;
				_userData.Seasons[i].Levels[j].Win = 0;
			}
		}
	}

	/// <summary>
	/// Merges server progress field by field, keeping the larger of the local and remote win count,
	/// score and stars. A remote paywall win is copied, but a local win is never cleared. Seasons
	/// and levels missing from the remote data are left alone, the metaworlds are not touched, and
	/// nothing is saved.
	/// </summary>
	public static void ChangeLocalData(SyncResponse remote)
	{
		for (int season = 0; season < _userData.Seasons.Length; season++)
		{
			if (remote.sync.levels_complete.ContainsKey(season))
			{
				for (int level = 0; level < _userData.Seasons[season].Levels.Length; level++)
				{
					if (remote.sync.levels_complete[season].levels.ContainsKey(level))
					{
						ChangeToBestInt(ref _userData.Seasons[season].Levels[level].Win, remote.sync.levels_complete[season].levels[level].wins);
						ChangeToBestInt(ref _userData.Seasons[season].Levels[level].Score, remote.sync.levels_complete[season].levels[level].score);
						ChangeToBestInt(ref _userData.Seasons[season].Levels[level].Stars, remote.sync.levels_complete[season].levels[level].stars);
					}
				}
				if (remote.sync.levels_complete[season].paywall_level.IsWin)
				{
					_userData.Seasons[season].PaywallLevel.IsWin = true;
				}
			}
		}
	}

	private static void ChangeToBestInt(ref int local, int remote)
	{
		if (local < remote)
		{
			local = remote;
		}
	}

	/// <summary>
	/// Adds a season to levels_complete only if it has at least one non-empty level or a won
	/// paywall. Levels are keyed by their index, and empty levels, judged by Level.IsEmpty, are
	/// left out.
	/// </summary>
	public static void PrepareMessage(BaseLevelsContainer message)
	{
		for (int season = 0; season < _userData.Seasons.Length; season++)
		{
			var seasonContainer = new ServerDataModel.Season();
			var noEmpties = false;

			for (int level = 0; level < _userData.Seasons[season].Levels.Length; level++)
			{
				if (!_userData.Seasons[season].Levels[level].IsEmpty())
				{
					noEmpties = true;
					var levelContainer = new ServerDataModel.Level();
					levelContainer.score = _userData.Seasons[season].Levels[level].Score;
					levelContainer.stars = _userData.Seasons[season].Levels[level].Stars;
					levelContainer.wins = _userData.Seasons[season].Levels[level].Win;

					seasonContainer.levels.Add(level, levelContainer);
				}
			}

			if (_userData.Seasons[season].PaywallLevel.IsWin)
			{
				noEmpties = true;
				seasonContainer.paywall_level.IsWin = true;
			}

			var bags = new OpenedBag();

			var noEmptiesBag = false;
			if (noEmpties)
            {
                message.levels_complete.Add(season, seasonContainer);
            }

            if (noEmptiesBag)
            {
                message.opened_bags.Add(season, bags);
            }
		}
	}

    public static bool IsFreePaywallUsed()
    {
        return _userData.IsFreePaywallUsed;
    }

    public static void SetIsFreePaywallUsed(bool state)
    {
        _userData.IsFreePaywallUsed = state;
        WriteUserData();
    }

    public static bool IsFirstPaywallLoosed()
    {
        return _userData.IsFirstPaywallLoosed;
    }

    public static void SetIsFirstPaywallLoosed(bool state)
    {
        _userData.IsFirstPaywallLoosed = state;
        WriteUserData();
    }

    public static bool IsFirstLevelCompleted()
    {
        if (_userData == null || _userData.Seasons.Length == 0 || _userData.Seasons[0].Levels.Length == 0)
        {
            return false;
        }

        return _userData.Seasons[0].Levels[0].Score > 0;
    }
    
    #region Depricated

    [Obsolete("Depricated, use PlayerInfo instead")]
    public static int GetTotalPurchasesCount()
    {
        return _userData.TotalPurchasedCount;
    }

    [Obsolete("Depricated, use PlayerInfo instead")]
    public static void ResetTotalPurcasesCount()
    {
        _userData.TotalPurchasedCount = 0;
        WriteUserData();
    }

    #endregion
    
    /// <summary>
    /// Returns null for any type other than the two metaworld types. Several callers use the result
    /// directly, so they need a metaworld type.
    /// </summary>
    private static PlayerData.Season GetMetaworldProgress(LevelType levelType)
    {
        switch (levelType)
        {
            case LevelType.Metaworld:
                return _userData.Metaworld;
            case LevelType.MetaworldV2:
                return _userData.MetaworldV2;
            default:
                Log.Info("No implementation for " + levelType, LogContext.Default);
                return null;
        }
    }
}

/// <summary>
/// Result of UserDataHolder.GetOpenedLevel; both values are zero-based season and level positions,
/// as in "season: 1, level: 5".
/// </summary>
public class OpenedLevelWithSeasonData :
	OpenedLevelData
{
	public int OpenedSeason;

	public override string ToString()
	{
		return string.Format("season: {0}, level: {1}", OpenedSeason, OpenedLevel);
	}
}

public class OpenedLevelData
{
	public int OpenedLevel;
}

/// <summary>
/// Describes a finished battle for UserDataHolder.EndBattle. Level is zero-based, and Points and
/// Stars are compared against the stored best values.
/// </summary>
public class LevelEndData
{
	public bool IsWin;
	public int Level;
	public int Season;
	public LevelType LevelType;
	public int Points;
	public int Stars;
}

/// <summary>
/// LastLevelInSeason and IsFirstWin are set only for wins. levelWinData holds the input data, and
/// only when the battle was won.
/// </summary>
public class EndBattleResult
{
	public bool LastLevelInSeason;
	public bool IsFirstWin;
	public LevelEndData levelWinData;
}

public class NextLevelData
{
	public int NextLevel;
	public int NextSeason;
	public bool IsNextSeasonLocked;
	public bool IsLastSeason;
}
