/*
 * A persisted application record, marked for JSON saving, that holds the install time and a games
 * counter.
 */
using System;

namespace App
{
    [JsonField(JsonSaveOption.SaveInJson)]
    public class ApplicationData : IPlayerPrefsData
    {
        [JsonField(JsonSaveOption.SaveInJson)]
        public string InstallTime;
        
        [JsonField(JsonSaveOption.SaveInJson)]
        public int GamesCount;

        public ApplicationData()
        {
            // A new instance stamps the current UTC time as year.month.day hour:minute:second.
            // ApplicationInfo replaces it when an older saved value exists.
            InstallTime = DateTime.UtcNow.ToString("yyyy.MM.dd HH:mm:ss");
        }
    }
}
