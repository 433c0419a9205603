/*
 * Collects the game's shared tuning numbers, prices, limits, store and community links, and a few
 * lookup tables in one class, mostly as compile-time constants. The compiler folds the multiplied
 * values, so GIFT_MAX_MINUTES, for example, is 2880.
 */
using System.Collections.Generic;
using Metaworld;
using UnityEngine;
using Windows.ClearField;

public class Constants
{
  public const int CELL_SIZE = 70;
  public const int FIELD_SIZE = 9;
  public const int LONG_COUNT = 4;
  public const int SUPER_LONG_COUNT = 5;
  public const int BOOSTER_WITH_MOVES = 1;
  public const int FIELD_GENERATION_MIXES = 1000;
  /// <summary>
  /// Holds six names, the same number as COLORS_COUNT, so indexes 0 to 5 each name one color.
  /// </summary>
  public static readonly string[] COLOR_NAMES = new string[] { "blue", "green", "orange", "purple", "red", "yellow" };
  public const int COLORS_COUNT = 6;
  public const int MOVES_PRICE = 400;
  public const int MOVES_ADDITIONAL_PRICE = 100;
  public const int MOVES_RESTORED = 5;
  public const int MIXING_MAX_COUNT = 5;
  public const int COINS_PER_FRIEND = 30;
  public const int MAX_LIVES = 5;
  public const int MAX_LEVEL_IN_SEASON = 20;
  public const int MAX_LEVEL_IN_METAWORLD = 6;
  public const int MAX_SEASON_COUNT = 51;
  public const int MAX_SEASONS_IN_PAGE = 10;
  public const int MAX_BAGS = 3;
  public const int MAX_STARS_IN_SEASON = 60;
  public const int BOMB_TIMER_COUNT_BUY = 3;
  public const int CONCHES_TO_BOUNS = 20;
  /// <summary>
  /// CoinsData's constructor sets the same 250 as a literal and does not use this constant.
  /// </summary>
  public const int DEFAULT_COINS = 250;
  /// <summary>
  /// 24 * 60 is 1440 minutes, half of GIFT_MAX_MINUTES.
  /// </summary>
  public const int GIFT_MIN_MINUTES = 24 * 60;
  public const int GIFT_MAX_MINUTES = 48 * 60;
  public const int GIFT_DAYS = 7;
  public const int SEASON_PRICE = 700;
  /// <summary>
  /// 4320 minutes is 72 hours.
  /// </summary>
  public const int ACTION_TIME_MINUTES = 4320;
  public const int ACTION_TIME_MINUTES_MAX = 1580;
  public const int ACTION_VIP_MONEY = 20;
  public const int AUTH_REWARD = 1000;
  /// <summary>
  /// 30 * 60 gives 1800. The paywall and unlimited values below follow the same pattern with
  /// another * 60 and come to 86400 and 259200.
  /// </summary>
  public const int LIVE_RESTORE_TIME = 30 * 60;
  public const int PAYWALL_ATTEMPT_RESTORE_TIME = 24 * 60 * 60;
  public const int UNLIMITED_TIME = 3 * 24 * 60 * 60;
  public const int LIVES_PRICE = 400;
  public const int VIRAL_QUEST_COINS = 400;
  public const int REQUEST_FRIEND_COINS = 50;
  public const string APP_LINK_FB = "https://apps.facebook.com/examplegame";
  public const string APP_LINK_VK = "https://vk.com/example_game";
  public const string APP_LINK_OK = "http://ok.ru/game/examplegame";
  public const string FB_GROUP_LINK = "https://www.facebook.com/Example-game-0000000000000000";
  public const string OK_GROUP_LINK = "http://ok.ru/group/00000000000000";
  public const string APP_UPDATE_ANDROID_MARKET_LINK = "https://play.google.com/store/apps/details?id=com.example.game&referrer=utm_source%3Dcp_gp%26utm_campaign%3Dupdate-new-version%26utm_medium%3Dcrosspromo";
  public const string APP_UPDATE_IOS_MARKET_LINK = "https://itunes.apple.com/app/apple-store/id0000000000?pt=000000000&mt=8&ct=cp_mob2mob_update-new-version";
  public const string RATE_URL = "market://details?id=com.example.game";
  public const string RATE_URL_IOS = "itms-apps://itunes.apple.com/app/id0000000000";
  public const int FACT_PLAY_COUNTS = 5;
  public const int LIVES_FROM_GIFT_RESTORED_COUNT = 1;
  public const int MIN_PASSED_LEVEL_FOR_SHOW_POPUP_WINDOWS = 9;
  public const string EngCollectionName = "Eng";
  public const string RusCollectionName = "Ru";
  public const int AD_COINS_REWARD = 20;
  public const int AD_MOVES_REWARD = 3;
  public const int AD_SESSIONS = 3;
  /// <summary>
  /// Evaluates to 86400f and is stored as a float.
  /// </summary>
  public const float MAP_INACTION_DELAY_TIME = 1.0f * 24 * 60 * 60;

  /// <summary>
  /// Built once when the type initializes and shared by every reader; it holds three languages.
  /// </summary>
  public static List<SystemLanguage> LANGUAGES_FOR_RUSSIAN_PANEL = new List<SystemLanguage> { SystemLanguage.Russian, SystemLanguage.Ukrainian, SystemLanguage.Belarusian };

  /// <summary>
  /// Indexing with a ClearFieldType that is missing here throws KeyNotFoundException, so every type
  /// that needs a price must have an entry.
  /// </summary>
  public static Dictionary<ClearFieldType, int> CLEAR_FIELD_PRICES = new Dictionary<ClearFieldType, int>
  {
    { ClearFieldType.Cats, 600 },
    { ClearFieldType.Sands, 600 },
    { ClearFieldType.Bombs, 400 },
    { ClearFieldType.Owls, 600 },
    { ClearFieldType.Dragon, 1000 },
  };

  public const int CROSSPROMO_MIN_LEVEL = 5;
  public const int CROSSPROMO_MIN_MINUTES = 24 * 60;

  /// <summary>
  /// Puts dots between the date parts and uses a 24-hour clock (HH).
  /// </summary>
  public const string TIME_PATTERN = "yyyy.MM.dd HH:mm:ss";
  public const int SCRATCH_LOTTERY_PRICE = 500;
  public const int METAWORLD_COINS_REWARD = 1000;
  public const int METAWORLD_UNLIMITED_LIVES_PERIOD_IN_HOURS = 48;
  /// <summary>
  /// 7*24 is 168 hours, stored as a float.
  /// </summary>
  public const float METAWORLD_EXPIRATION_HOURS = 7*24;

  /// <summary>
  /// A const enum value, so the compiler copies it into every place that reads it.
  /// </summary>
  public const MetaworldType METAWORLD_ACTUAL_TYPE = MetaworldType.V2;
  public const int METAWORLD_V2_COMPLETE_CRYSTALS_REWARD = 5;
}
