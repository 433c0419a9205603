/*
 * Holds per-user achievement progress and persists it encrypted in PlayerPrefs as JSON under one
 * key. The holder loads saved data when constructed, or creates first-run defaults and saves them
 * at once. WriteData must be called after changing Data for the change to persist.
 */
using System;
using JsonObject;

namespace GPG.Achievements
{
	public class GPGAchievementsData
	{
		private const string IS_USER_LOGGED_TO_GPG_KEY = "IsUserLoggedToGPG";
		private const string IS_FIRST_APP_START_KEY = "IsFirstAppStart";
		private const string WINSTREAK_KEY = "Winstreak";
		private const string LAST_LAUNCH_DATE_KEY = "LastLaunchDate";
		private const string LAUNCH_STREAK_KEY = "LaunchStreak";
		
		public bool IsUserLoggedToGPG;
		public bool IsFirstAppStart;
		public int Winstreak;
		public DateTime LastLaunchDate;
		public int LaunchStreak;

		/// <summary>
		/// First-run defaults: first app start, a launch streak of 1 counting today and last launch
		/// now; the remaining fields stay false or zero.
		/// </summary>
		public GPGAchievementsData()
		{
			LastLaunchDate = DateTime.Now;
			LaunchStreak = 1;
			IsFirstAppStart = true;
		}
		
		public GPGAchievementsData(JSON json)
		{
			IsUserLoggedToGPG = json.ToBoolean(IS_USER_LOGGED_TO_GPG_KEY);
			IsFirstAppStart = json.ToBoolean(IS_FIRST_APP_START_KEY);
			Winstreak = json.ToInt(WINSTREAK_KEY);
			// The date is saved with DateTime.ToString and read with DateTime.TryParse, both using
			// the current culture; a date that no longer parses after a culture change counts as
			// today.
			if (!DateTime.TryParse(json.ToString(LAST_LAUNCH_DATE_KEY), out LastLaunchDate))
			{
				LastLaunchDate = DateTime.Now;
			}
			LaunchStreak = json.ToInt(LAUNCH_STREAK_KEY);
		}

		/// <summary>
		/// Must use the same keys as the JSON constructor so a save round-trips.
		/// </summary>
		public JSON ToJsonObject()
		{
			return new JSON
			{
				fields =
				{
					{IS_USER_LOGGED_TO_GPG_KEY, IsUserLoggedToGPG},
					{IS_FIRST_APP_START_KEY, IsFirstAppStart},
					{WINSTREAK_KEY, Winstreak},
					{LAST_LAUNCH_DATE_KEY, LastLaunchDate.ToString()},
					{LAUNCH_STREAK_KEY, LaunchStreak},
				}
			};
		}
	}
	
	public class GPGAchievementsDataHolder : CryptDataHolder
	{
		private const string GPG_ACHIEVEMENT_DATA_KEY = "GPGAchievementData";
		
		public GPGAchievementsData Data;

		public GPGAchievementsDataHolder()
		{
			if (UnityEngine.PlayerPrefs.HasKey(GPG_ACHIEVEMENT_DATA_KEY))
			{
				Data = new GPGAchievementsData(new JSON(Decrypt(UnityEngine.PlayerPrefs.GetString(GPG_ACHIEVEMENT_DATA_KEY))));
			}
			else
			{
				Data = new GPGAchievementsData();
				WriteData();
			}
		}

		/// <summary>
		/// Serializes, encrypts and flushes with PlayerPrefs.Save so the data is written
		/// immediately.
		/// </summary>
		public void WriteData()
		{
			UnityEngine.PlayerPrefs.SetString(GPG_ACHIEVEMENT_DATA_KEY, Encrypt(Data.ToJsonObject().serialized));
			UnityEngine.PlayerPrefs.Save();
		}
	}
}
