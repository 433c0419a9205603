/*
 * Keeps a loaded ViralData record in static state, so a static accessor can report whether the
 * app-rate action was pressed. Initialize, which Zenject runs as an IInitializable, reads the
 * record from saved prefs, and IsAppRatePressed needs it to have run first. ViralData stores one
 * boolean under a single JSON key, both when writing and when reading.
 */
using System;
using Zenject;
using UnityEngine;
using ViralDataModel;
using Social;

public class ViralController : IInitializable
{
    /// <summary>
    /// These fields are static, so every instance shares the record read last.
    /// </summary>
    static ViralData _data;
    static ISocialController _socialController;

    public ViralController(ISocialController socialController)
    {
        _socialController = socialController;
    }

    public void Initialize()
    {
        _data = PlayerPrefsSaver.ReadViralData();
    }

    [Obsolete("Use AppRateController instead")]
    public static bool IsAppRatePressed()
    {
        return _data.IsAppRatePressed;
    }
}

namespace ViralDataModel
{
    public class ViralData
    {
        const string APP_RATE_PRESSED = "app_rate_pressed";
        public bool IsAppRatePressed;

        #region public methods

        public string ToJsonString()
        {
            JsonObject.JSON i = new JsonObject.JSON();

            i.fields.Add(APP_RATE_PRESSED, IsAppRatePressed);

            return i.serialized;
        }

        public void ReadFromJson(string json)
        {
            JsonObject.JSON i = new JsonObject.JSON(json);

            IsAppRatePressed = i.ToBoolean(APP_RATE_PRESSED);
        }
        #endregion
    }
}
