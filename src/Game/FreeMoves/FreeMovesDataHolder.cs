/*
 * Loads FreeMovesData from PlayerPrefs when constructed, falling back to fresh defaults, and
 * writes it back as serialized JSON on request.
 */
using JsonObject;
using UnityEngine;

namespace Game.FreeMoves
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
            }
            else
            {
                // Defaults are not saved here; they reach PlayerPrefs only when WriteData runs.
                Data = new FreeMovesData();
            }
        }

        public void WriteData()
        {
            PlayerPrefs.SetString(FREE_MOVES_DATA_KEY, Data.ToJsonObject().serialized);
            // PlayerPrefs.Save writes to disk at once rather than waiting for the application to
            // quit.
            PlayerPrefs.Save();
        }
    }
}
