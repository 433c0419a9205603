/*
 * Loads the regular offers Data from PlayerPrefs as encrypted JSON, and creates and saves defaults
 * when none exist; WriteData encrypts and saves the whole Data each time.
 */
using JsonObject;
using UnityEngine;

namespace RegularOffers
{
	public class DataHolder : CryptDataHolder
	{
		private const string DATA_KEY = "RegularOffersData";

		public Data Data;

		public DataHolder()
		{
			if (PlayerPrefs.HasKey(DATA_KEY))
			{
				Data = new Data(new JSON(Decrypt(PlayerPrefs.GetString(DATA_KEY))));
			}
			else
			{
				Data = new Data();
				WriteData();
			}
		}

		public void WriteData()
		{
			PlayerPrefs.SetString(DATA_KEY, Encrypt(Data.ToJsonObject().serialized));
			PlayerPrefs.Save();
		}
	}
}
