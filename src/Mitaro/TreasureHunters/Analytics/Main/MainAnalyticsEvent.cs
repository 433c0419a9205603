/*
 * Holds the values of one main analytics event and turns them into a string-keyed dictionary for
 * sending. ToDictionary takes the dictionary the base class builds and adds each field to it under
 * its own snake_case key constant, so base entries and these entries end up in one map. A filler
 * sets the public fields before ToDictionary is called. Fields that are never set go out as zero
 * for ints and null for strings.
 */
namespace Analytics.Main {
	public class MainAnalyticsEvent : AnalyticsEvent {
		/// <summary>
		/// These are the key names used in the dictionary ToDictionary builds. Each must differ
		/// from the others and from every key the base class adds, because Dictionary.Add throws
		/// ArgumentException on a duplicate key.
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
		/// Values are copied into the dictionary exactly as they are, with no validation or
		/// clamping. Whatever the filler wrote, null strings included, is what gets sent.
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
		public int DeviceNetwork;
		public int Value6;
		public string ScreenResolution;
		public string OsName;
		public string OsVersion;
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
		/// The constructor takes no dependencies; all state arrives through the public fields after
		/// construction.
		/// </summary>
		public MainAnalyticsEvent() {
		}

		/// <summary>
		/// The base implementation runs first, and this method adds to the same dictionary instance
		/// and returns it. Callers therefore get one combined map. If the base already used one of
		/// these keys, the matching Add throws and nothing is returned.
		/// </summary>
		public override System.Collections.Generic.Dictionary<string, object> ToDictionary() {
			var dictionary = base.ToDictionary();
			// Int fields are boxed into object values. String fields may be added as null, which
			// Dictionary accepts as a value.
			dictionary.Add(EVENT_VALUE_KEY, EventValue);
			dictionary.Add(EVENT_COUNT_KEY, EventCount);
			dictionary.Add(COIN_OPERATIONS_KEY, CoinOperations);
			dictionary.Add(SOFT_COIN_OPERATIONS_KEY, SoftCoinOperations);
			dictionary.Add(ITEM_OPERATIONS_KEY, ItemOperations);
			dictionary.Add(TEXT1_KEY, Text1);
			dictionary.Add(TEXT2_KEY, Text2);
			dictionary.Add(TEXT3_KEY, Text3);
			dictionary.Add(SCREEN_KEY, Screen);
			dictionary.Add(VALUE6_KEY, Value6);
			dictionary.Add(LOCATION_STAR_TOTAL_KEY, LocationStarTotal);
			dictionary.Add(LEVEL_LABEL_KEY, LevelLabel);
			dictionary.Add(GAME_COUNT_KEY, GameCount);
			dictionary.Add(MAX_LEVEL_KEY, MaxLevel);
			dictionary.Add(ENVIRONMENT_KEY, Environment);
			dictionary.Add(DEVICE_LANGUAGE_KEY, DeviceLanguage);
			dictionary.Add(DEVICE_MANUFACTURER_KEY, DeviceManufacturer);
			dictionary.Add(DEVICE_MODEL_KEY, DeviceModel);
			dictionary.Add(SCREEN_RESOLUTION_KEY, ScreenResolution);
			dictionary.Add(DEVICE_NETWORK_KEY, DeviceNetwork);
			dictionary.Add(OS_NAME_KEY, OsName);
			dictionary.Add(OS_VERSION_KEY, OsVersion);
			dictionary.Add(UID_KEY, Uid);
			dictionary.Add(USER_AGE_APP_KEY, UserAgeApp);
			dictionary.Add(USER_GENDER_APP_KEY, UserGenderApp);
			dictionary.Add(USER_COUNTRY_APP_KEY, UserCountryApp);
			dictionary.Add(USER_CITY_APP_KEY, UserCityApp);
			dictionary.Add(USER_FRIENDS_TOTAL_KEY, UserFriendsTotal);
			dictionary.Add(USER_FRIENDS_APP_KEY, UserFriendsApp);
			dictionary.Add(USER_FRIENDS_INVITABLE_KEY, UserFriendsInvitable);
			dictionary.Add(AUTH_PLATFORM_KEY, AuthPlatform);
			return dictionary;
		}
	}
}
