/*
 * Help panel variant whose id is the device id; its text fills a localized message with that id as
 * {0} and the serialized build version as {1}.
 */
using Configs;
using Localizations;
using Models.Roots.Players.Options;
using Models.Roots.Players.Social;
using UnityEngine;
using Zenject;
namespace Windows.Settings.Helps
{
    public class MobileHelp : Help
    {
        protected override string GetId()
        {
            return Devices.Device.Id;
        }

        protected override string GetIdText()
        {
            var version = Config.Build.GetSerializedVersion();
            var idText = Localization.GetString(LocalizationStringId.SettingsWindowMessageAndroid);
            return string.Format(idText, GetId(), version);
        }
    }
}
