/*
 * Loads DailyBonusData from PlayerPrefs through Decrypt, or creates defaults and saves them at
 * once when no entry exists. WriteData encrypts the JSON and saves it immediately.
 */
using UnityEngine;

namespace DailyBonus
{
	public class DailyBonusDataHolder : CryptDataHolder
	{
		private const string DAILY_BONUS_DATA_KEY = "DailyBonusData";

		public DailyBonusData Data;

		public DailyBonusDataHolder()
		{
			if (PlayerPrefs.HasKey(DAILY_BONUS_DATA_KEY))
			{
				Data = new DailyBonusData(new JsonObject.JSON(Decrypt(PlayerPrefs.GetString(DAILY_BONUS_DATA_KEY))));
			}
			else
			{
				Data = new DailyBonusData();
				WriteData();
			}
		}

		public void WriteData()
		{
			PlayerPrefs.SetString(DAILY_BONUS_DATA_KEY, Encrypt(Data.ToJsonObject().serialized));
			PlayerPrefs.Save();
		}
	}
}
