/*
 * Keeps update-check results and update-window state in PlayerPrefs as serialized JSON strings.
 * The constructor loads both from their keys. Data stays null when nothing was saved, while
 * WindowData falls back to a fresh default that is written at once. WriteData(serverResponce)
 * fills Data from a server answer and saves it, and every write follows SetString with
 * PlayerPrefs.Save.
 */
using System;
using UnityEngine;

namespace ApplicationUpdate
{
    public class ApplicationUpdateDataHolder
    {
        private const string APP_UPDATE_DATA_KEY = "AppUpdateData";
        private const string APP_UPDATE_WINDOW_DATA_KEY = "AppUpdateWindowData";

        public ApplicationUpdateData Data;
        public ApplicationUpdateWindowData WindowData;

        public ApplicationUpdateDataHolder()
        {
            if (PlayerPrefs.HasKey(APP_UPDATE_DATA_KEY))
            {
                Data = new ApplicationUpdateData(new JsonObject.JSON(PlayerPrefs.GetString(APP_UPDATE_DATA_KEY)));
            }
            if (PlayerPrefs.HasKey(APP_UPDATE_WINDOW_DATA_KEY))
            {
                WindowData = new ApplicationUpdateWindowData(new JsonObject.JSON(PlayerPrefs.GetString(APP_UPDATE_WINDOW_DATA_KEY)));
            }
            else
            {
                WindowData = new ApplicationUpdateWindowData();
                WriteWindowData();
            }
        }
        
        public void WriteData()
        {
            PlayerPrefs.SetString(APP_UPDATE_DATA_KEY, Data.ToJsonObject().serialized);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Creates Data on first use, so this overload works even when the constructor found no
        /// saved record. Changes ends up pointing at the response's own dictionary object, not a
        /// copy.
        /// </summary>
        public void WriteData(ApplicationUpdateServerResponce serverResponce)
        {
            if (Data == null)
            {
                Data = new ApplicationUpdateData();
            }
            Data.NewVersion = serverResponce.UpdateInfo.Version;
            Data.CheckTime = DateTime.Now;
            Data.Changes = serverResponce.UpdateInfo.Changes.Messages;
            Data.IsInitialized = true;
            WriteData();
        }

        public void WriteWindowData()
        {
            PlayerPrefs.SetString(APP_UPDATE_WINDOW_DATA_KEY, WindowData.ToJsonObject().serialized);
            PlayerPrefs.Save();
        }
    }
}
