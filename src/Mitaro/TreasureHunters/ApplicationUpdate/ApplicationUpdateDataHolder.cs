/*
 * Keeps the last update check and the update window state in PlayerPrefs as serialized JSON, each
 * under its own fixed key. The constructor loads both. Data stays null until a server response is
 * written, while WindowData is created with defaults and saved at once when it is missing.
 * WriteData(response) copies the response's version and change messages into Data, stamps the
 * check time and persists it. WriteWindowData persists the window state after callers change it.
 */
using System;
using Mitaro.TreasureHunters.History;
using JsonObject;
using UnityEngine;

namespace Mitaro.TreasureHunters.ApplicationUpdate
{
    /// <summary>
    /// Класс для хранения системной информации об обновлении приложения.
    /// Этот класс общателен между разными платформами,
    /// его можно переносить из проекта в проект без каких lибо проблем.
    /// </summary>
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
                Data = new ApplicationUpdateData(new JSON(PlayerPrefs.GetString(APP_UPDATE_DATA_KEY)));
            }

            if (PlayerPrefs.HasKey(APP_UPDATE_WINDOW_DATA_KEY))
            {
                WindowData = new ApplicationUpdateWindowData(new JSON(PlayerPrefs.GetString(APP_UPDATE_WINDOW_DATA_KEY)));
            }
            else
            {
                WindowData = new ApplicationUpdateWindowData();
                WriteWindowData();
            }
        }

        /// <summary>
        /// Needs Data to be non-null, so call it only after Data was loaded or filled by the
        /// overload below.
        /// </summary>
        public void WriteData()
        {
            PlayerPrefs.SetString(APP_UPDATE_DATA_KEY, Data.ToJsonObject().serialized);
            PlayerPrefs.Save();
        }

        public void WriteData(ApplicationUpdateServerResponce serverResponce)
        {
            if (Data == null)
                Data = new ApplicationUpdateData();

            Data.NewVersion = serverResponce.UpdateInfo.Version;
            // Stores local time, not UTC.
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
