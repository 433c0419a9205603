/*
 * Holds the version-check result and the store-redirect state, and converts them to and from a
 * JSON object under fixed keys. The JSON constructor reads every key back into the fields, parsing
 * CheckTime with DateTime.Parse and restoring the call reason from its int value. ToJsonObject
 * writes the same eight keys. Changes holds one text per language and is filled only for Russian
 * and English.
 */
using System;
using System.Collections.Generic;
using Mitaro.TreasureHunters.Language;
using JsonObject;

namespace Mitaro.TreasureHunters.ApplicationUpdate {
	public class ApplicationUpdateData {
		private const string CHECK_TIME_KEY = "CheckTime";
		private const string NEW_VERSION_KEY = "NewVersion";
		private const string CHANGES_RU_KEY = "ChangesRu";
		private const string CHANGES_EN_KEY = "ChangesEn";
		private const string IS_INITIALIZED_KEY = "IsInitialized";
		private const string IS_MARKET_OPENED_KEY = "IsMarketOpened";
		private const string APP_VERSION_WHEN_MARKET_OPENED_KEY = "AppVersionWhenMarketOpened";
		private const string UPDATE_CALL_REASON_KEY = "UpdateCallReason";
		
		public DateTime CheckTime;
		public string NewVersion;
		/// <summary>
		/// ToJsonObject reads both the RU and EN entries. An instance built with the parameterless
		/// constructor needs both added before it is serialized, or the indexer throws
		/// KeyNotFoundException.
		/// </summary>
		public Dictionary<LangType, string> Changes = new Dictionary<LangType, string>();
		public bool IsInitialized;
		
		public bool WasMarketOpened;
		public string AppVersionWhenMarketWasOpened; 
		public ApplicationUpdateCallReason UpdateCallReason = ApplicationUpdateCallReason.None;
		
		public ApplicationUpdateData() {
		}
		
		public ApplicationUpdateData(JSON json) {
			// The stored CheckTime must be text that DateTime.Parse accepts; otherwise this
			// constructor throws FormatException.
			CheckTime = DateTime.Parse(json.ToString(CHECK_TIME_KEY));
			NewVersion = json.ToString(NEW_VERSION_KEY);
			Changes.Add(LangType.RU, json.ToString(CHANGES_RU_KEY));
			Changes.Add(LangType.EN, json.ToString(CHANGES_EN_KEY));
			WasMarketOpened = json.ToBoolean(IS_MARKET_OPENED_KEY);
			AppVersionWhenMarketWasOpened = json.ToString(APP_VERSION_WHEN_MARKET_OPENED_KEY);
			// The reason is stored as its int value and cast back here, so the enum's numeric
			// values must stay stable for saved data to read back correctly.
			UpdateCallReason = (ApplicationUpdateCallReason)json.ToInt(UPDATE_CALL_REASON_KEY);
			IsInitialized = json.ToBoolean(IS_INITIALIZED_KEY);
		}
		
		public JSON ToJsonObject() {
			return new JSON {
				fields = {
					{ CHECK_TIME_KEY, CheckTime },
					{ NEW_VERSION_KEY, NewVersion },
					{ CHANGES_RU_KEY, Changes[LangType.RU] },
					{ CHANGES_EN_KEY, Changes[LangType.EN] },
					{ IS_MARKET_OPENED_KEY, WasMarketOpened },
					{ APP_VERSION_WHEN_MARKET_OPENED_KEY, AppVersionWhenMarketWasOpened },
					{ UPDATE_CALL_REASON_KEY, (int)UpdateCallReason },
					{ IS_INITIALIZED_KEY, IsInitialized } }
			};
		}
	}
}
