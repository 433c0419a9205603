/*
 * Loads the offers data from PlayerPrefs through CryptDataHolder's Decrypt, or creates defaults
 * and saves them at once. WriteData encrypts and saves the whole set on every call.
 */
using UnityEngine;

namespace Mitaro.TreasureHunters.RegularOffers
{
	public class DataHolder : CryptDataHolder
	{
		private const string DATA_KEY = "RegularOffersData";
		public Data Data;

		public DataHolder()
		{
			if (PlayerPrefs.HasKey(DATA_KEY))
				Data = new Data(new JsonObject.JSON(Decrypt(PlayerPrefs.GetString(DATA_KEY))));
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
