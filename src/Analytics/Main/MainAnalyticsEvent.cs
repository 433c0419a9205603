/*
 * Flattens an analytics event into a string-keyed dictionary. The base class's ToDictionary
 * supplies its own entries, and this type then appends one entry per public field under a fixed
 * snake_case key. Callers, mainly MainAnalyticsEventFiller, write the public fields before
 * ToDictionary is called, and the event itself does no lookups. A field nobody sets goes out as
 * its default: 0 for numbers and null for strings.
 */
using System.Collections.Generic;

namespace Analytics.Main
{
	public class MainAnalyticsEvent : AnalyticsEvent
	{
		/// <summary>
		/// These strings are the key names written into the outgoing dictionary. Renaming one
		/// changes the key that every consumer of the dictionary sees for that field.
		/// </summary>
		private const string EVENT_VALUE_KEY = "event_value";
		private const string EVENT_COUNT_KEY = "event_count";
		private const string COIN_OPERATIONS_KEY = "coin_operations";
		private const string SOFT_COIN_OPERATIONS_KEY = "soft_coin_operations";
		private const string ITEM_OPERATIONS_KEY = "item_operations";
		private const string TEXT1_KEY = "text1";
		private const string TEXT2_KEY = "text2";
		private const string TEXT3_KEY = "text3";
		private const string SCREEN_KEY = "screen";

		private const string SCREEN_RESOLUTION_KEY = "screen_resolution";
		private const string LOCATION_STAR_TOTAL_KEY = "location_star_total";
		private const string LEVEL_LABEL_KEY = "level_label";
		private const string GAME_COUNT_KEY = "game_count";
		private const string MAX_LEVEL_KEY = "max_level";
		private const string ENVIRONMENT_KEY = "environment";
		private const string DEVICE_LANGUAGE_KEY = "device_language";
		private const string DEVICE_MANUFACTURER_KEY = "device_manufacturer";
		private const string DEVICE_MODEL_KEY = "device_model";
		private const string DEVICE_NETWORK_KEY = "device_network";

		private const string UID_KEY = "uid";
		private const string USER_AGE_APP_KEY = "user_age_app";
		private const string USER_GENDER_APP_KEY = "user_gender_app";
		private const string USER_COUNTRY_APP_KEY = "user_country_app";
		private const string USER_CITY_APP_KEY = "user_city_app";
		private const string USER_FRIENDS_TOTAL_KEY = "user_friends_total";
		private const string USER_FRIENDS_APP_KEY = "user_friends_app";
		private const string USER_FRIENDS_INVITABLE_KEY = "user_friends_invitable";

		private const string AUTH_PLATFORM_KEY = "auth_platform";

		private const string OS_NAME_KEY = "os_name";
		private const string OS_VERSION_KEY = "os_version";
		private const string APP_ID_KEY = "app";
		private const string VALUE6_KEY = "value6";

		/// <summary>
		/// These are plain public fields with no validation. Any value written here, including null
		/// strings or negative numbers, passes through ToDictionary unchanged.
		/// </summary>
		public int EventValue;
		public int EventCount;
		public int CoinOperations;
		public int SoftCoinOperations;
		public int ItemOperations;
		public string Text1;
		public string Text2;
		public string Text3;
		public string Screen;
		
		public int LocationStarTotal;
		public string LevelLabel;
		public int GameCount;
		public int MaxLevel;
		public string Environment;
		public string DeviceLanguage;
		public string DeviceManufacturer;
		public string DeviceModel;
		/// <summary>
		/// The filler writes 0 here when the device reports no reachability and 1 otherwise, so
		/// this acts as a 0/1 flag.
		/// </summary>
		public int DeviceNetwork;
		public int Value6;
		public string ScreenResolution;

		public string OsName;
		public string OsVersion;
		
		/// <summary>
		/// Uid and the user fields below stay null or 0 unless the filler had a cached social
		/// profile when Fill ran.
		/// </summary>
		public string Uid;
		public int UserAgeApp;
		public string UserGenderApp;
		public string UserCountryApp;
		public string UserCityApp;
		public int UserFriendsTotal;
		public int UserFriendsApp;
		public int UserFriendsInvitable;

		public string AuthPlatform;

		/// <summary>
		/// Adds to the dictionary the base class returns, so the base must not already hold any key
		/// used here. Dictionary.Add throws ArgumentException on a duplicate key instead of
		/// overwriting it.
		/// </summary>
		public override Dictionary<string, object> ToDictionary()
		{
			var dict = base.ToDictionary();
			
			dict.Add(EVENT_VALUE_KEY, EventValue);
			dict.Add(EVENT_COUNT_KEY, EventCount);
			dict.Add(COIN_OPERATIONS_KEY, CoinOperations);
			dict.Add(SOFT_COIN_OPERATIONS_KEY, SoftCoinOperations);
			dict.Add(ITEM_OPERATIONS_KEY, ItemOperations);
			dict.Add(TEXT1_KEY, Text1);
			dict.Add(TEXT2_KEY, Text2);
			dict.Add(TEXT3_KEY, Text3);
			dict.Add(SCREEN_KEY, Screen);
			dict.Add(VALUE6_KEY, Value6);

			dict.Add(LOCATION_STAR_TOTAL_KEY, LocationStarTotal);
			dict.Add(LEVEL_LABEL_KEY, LevelLabel);
			dict.Add(GAME_COUNT_KEY, GameCount);
			dict.Add(MAX_LEVEL_KEY, MaxLevel);
			dict.Add(ENVIRONMENT_KEY, Environment);
			dict.Add(DEVICE_LANGUAGE_KEY, DeviceLanguage);
			dict.Add(DEVICE_MANUFACTURER_KEY, DeviceManufacturer);
			dict.Add(DEVICE_MODEL_KEY, DeviceModel);
			dict.Add(SCREEN_RESOLUTION_KEY, ScreenResolution);
			dict.Add(DEVICE_NETWORK_KEY, DeviceNetwork);

			dict.Add(OS_NAME_KEY, OsName);
			dict.Add(OS_VERSION_KEY, OsVersion);
			
			dict.Add(UID_KEY, Uid);
			dict.Add(USER_AGE_APP_KEY, UserAgeApp);
			dict.Add(USER_GENDER_APP_KEY, UserGenderApp);
			dict.Add(USER_COUNTRY_APP_KEY, UserCountryApp);
			dict.Add(USER_CITY_APP_KEY, UserCityApp);
			dict.Add(USER_FRIENDS_TOTAL_KEY, UserFriendsTotal);
			dict.Add(USER_FRIENDS_APP_KEY, UserFriendsApp);
			dict.Add(USER_FRIENDS_INVITABLE_KEY, UserFriendsInvitable);
			
			dict.Add(AUTH_PLATFORM_KEY, AuthPlatform);
			
			return dict;
		}
	}
}
