// Saving of the obscured counters of the model (no file of the project held it): an ObscuredInt is written to the
// saved JSON as its plain number and read back from it.
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json;

namespace Prefs
{
    public class ObscuredIntJsonConverter : JsonConverter<ObscuredInt>
    {
        public override void WriteJson(JsonWriter writer, ObscuredInt value, JsonSerializer serializer)
        {
            writer.WriteValue((int) value);
        }

        public override ObscuredInt ReadJson(JsonReader reader, Type objectType, ObscuredInt existingValue, bool hasExistingValue,
            JsonSerializer serializer)
        {
            return Convert.ToInt32(reader.Value);
        }
    }
}
