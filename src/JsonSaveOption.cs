// The game's own code, written from its callers: [JsonField(JsonSaveOption.SaveInJson)] on
// App.ApplicationData and AppRate.AppRateData.

/// <summary>
/// Marks a class or member as saved in JSON under its own name, without a version number.
/// </summary>
public enum JsonSaveOption
{
    SaveInJson
}
