/*
 * Base for analytics events. ToDictionary flattens the public fields into snake_case keys, and
 * both the JSON form and the string form are built from that dictionary.
 */
using System.Collections.Generic;

namespace Analytics
{
    public abstract class AnalyticsEvent : IAnalyticsEvent
    {
        /// <summary>
        /// Key names for the outgoing payload. Changing one renames the field for every consumer.
        /// </summary>
        private const string EVENT_ID_KEY = "event_id";
        private const string EVENT_NAME_KEY = "event";
        private const string EVENT_CATEGORY_KEY = "event_category";
        private const string EVENT_LABEL_KEY = "event_label";
        private const string VALUE2_KEY = "value2";
        private const string VALUE3_KEY = "value3";
        private const string VALUE4_KEY = "value4";
        private const string VALUE5_KEY = "value5";
        private const string LEVEL_KEY = "level";
        private const string LOCATION_MODE_KEY = "location_mode";
        private const string INSTALL_TIME_KEY = "install_time";
        private const string APP_VERSION_KEY = "app_version";
        private const string IDFV_GADID_KEY = "idfv_gadid";
        private const string ANDROID_ID_KEY = "android_id";
        private const string BALANCE_COIN_KEY = "balance_coin";
        private const string BALANCE_ITEM_KEY = "balance_item";
        private const string BALANCE_ATTEMPTS_KEY = "balance_attempts";
        private const string APP_KEY = "app";

        /// <summary>
        /// Left empty here and filled by an AnalyticsEventFiller and by the code that creates the
        /// event.
        /// </summary>
        public string EventId;
        public string EventName;
        public string EventCategory;
        public string EventLabel;
        public int Value2;
        public int Value3;
        public int Value4;
        public int Value5;
        public string App;
        public string AppVersion;
        public string IdfvGadid;
        public string AndroidId;
        public string InstallTime;
        public int Level;
        public string LocationMode;
        public int BalanceCoin;
        public int BalanceItem;
        public int BalanceAttempts;

        /// <summary>
        /// Builds a new dictionary on each call. Ints are stored boxed and strings as they are, so
        /// an unset string gives a key with a null value rather than a missing key. Overrides can
        /// add keys beyond these eighteen.
        /// </summary>
        public virtual Dictionary<string, object> ToDictionary()
        {
            return new Dictionary<string, object>()
            {
                { APP_KEY, App },
                { EVENT_ID_KEY, EventId },
                { EVENT_NAME_KEY, EventName },
                { EVENT_CATEGORY_KEY, EventCategory },
                { EVENT_LABEL_KEY, EventLabel },
                { VALUE2_KEY, Value2 },
                { VALUE3_KEY, Value3 },
                { VALUE4_KEY, Value4 },
                { VALUE5_KEY, Value5 },
                { LEVEL_KEY, Level },
                { LOCATION_MODE_KEY, LocationMode },
                { APP_VERSION_KEY, AppVersion },
                { IDFV_GADID_KEY, IdfvGadid },
                { ANDROID_ID_KEY, AndroidId },
                { INSTALL_TIME_KEY, InstallTime },
                { BALANCE_COIN_KEY, BalanceCoin },
                { BALANCE_ITEM_KEY, BalanceItem },
                { BALANCE_ATTEMPTS_KEY, BalanceAttempts }
            };
        }

        /// <summary>
        /// Serializes by assigning the dictionary to the JSON helper's fields and reading back its
        /// serialized text, so any override of ToDictionary also changes the JSON.
        /// </summary>
        public virtual string ToJsonString()
        {
            var json = new JsonObject.JSON();
            json.fields = ToDictionary();
            return json.serialized;
        }

        /// <summary>
        /// Converts each value with ToString, so Value2 = 5 becomes "5". Null strings stay null
        /// through the ?. operator.
        /// </summary>
        public virtual Dictionary<string, string> ToStringDictionary()
        {
            var stringDictionary = new Dictionary<string, string>();
            var dictionary = ToDictionary();
            foreach (var item in dictionary)
            {
                // Add cannot hit a duplicate key here, because the keys come from a dictionary.
                stringDictionary.Add(item.Key, item.Value?.ToString());
            }
            return stringDictionary;
        }
    }
}
