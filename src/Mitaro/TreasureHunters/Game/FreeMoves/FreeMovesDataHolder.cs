/*
 * Loads free-move data from PlayerPrefs when constructed, falling back to fresh data when nothing
 * is stored, and writes it back as serialized JSON.
 */
using JsonObject;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game.FreeMoves
{
    public class FreeMovesDataHolder
    {
        private const string FREE_MOVES_DATA_KEY = "FreeMovesData";

        public FreeMovesData Data;

        public FreeMovesDataHolder()
        {
            if (PlayerPrefs.HasKey(FREE_MOVES_DATA_KEY))
            {
                Data = new FreeMovesData(new JSON(PlayerPrefs.GetString(FREE_MOVES_DATA_KEY)));
                return;
            }

            Data = new FreeMovesData();
        }

        public void WriteData()
        {
            PlayerPrefs.SetString(FREE_MOVES_DATA_KEY, Data.ToJsonObject().serialized);
            // Saving right away keeps the count on disk even if the app ends before a normal save.
            PlayerPrefs.Save();
        }
    }
}
