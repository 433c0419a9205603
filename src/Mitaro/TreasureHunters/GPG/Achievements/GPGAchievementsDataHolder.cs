/*
 * Loads GPGAchievementsData from an encrypted PlayerPrefs entry on construction. If the entry is
 * absent, it creates first-run defaults and stores them at once so the key exists next time.
 * WriteData serializes, encrypts and saves the current Data, and changes to Data persist only
 * after it is called.
 */
using UnityEngine;

namespace Mitaro.TreasureHunters.GPG.Achievements
{
    public class GPGAchievementsDataHolder : CryptDataHolder
    {
        private const string GPG_ACHIEVEMENT_DATA_KEY = "GPGAchievementData";

        public GPGAchievementsData Data;

        public GPGAchievementsDataHolder()
        {
            if (PlayerPrefs.HasKey(GPG_ACHIEVEMENT_DATA_KEY))
            {
                Data = new GPGAchievementsData(new JsonObject.JSON(Decrypt(PlayerPrefs.GetString(GPG_ACHIEVEMENT_DATA_KEY))));
            }
            else
            {
                Data = new GPGAchievementsData();
                WriteData();
            }
        }

        public void WriteData()
        {
            PlayerPrefs.SetString(GPG_ACHIEVEMENT_DATA_KEY, Encrypt(Data.ToJsonObject().serialized));
            PlayerPrefs.Save();
        }
    }
}
