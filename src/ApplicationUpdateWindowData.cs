/*
 * Holds when the update window was last shown and reads it from or writes it to JSON. A new
 * instance is set 24 hours in the past so the window counts as due at once.
 */
using System;

public class ApplicationUpdateWindowData
{
    private const string LAST_SHOW_TIME = "LastShowTime";

    public DateTime LastShowTime;

    public ApplicationUpdateWindowData(JsonObject.JSON json)
    {
        LastShowTime = DateTime.Parse(json.ToString("LastShowTime"));
    }

    public ApplicationUpdateWindowData()
    {
        LastShowTime = DateTime.Now - new TimeSpan(24, 0, 0);
    }

    public JsonObject.JSON ToJsonObject()
    {
        JsonObject.JSON jSON = new JsonObject.JSON();
        jSON.fields.Add("LastShowTime", LastShowTime);
        return jSON;
    }
}
