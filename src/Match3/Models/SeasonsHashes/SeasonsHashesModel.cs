/*
 * Holds one hash string per season, read from and written to a JSON object that carries a success
 * flag and a data object.
 */
using System.Collections.Generic;
using JsonObject;
using Utils.Extensions;

namespace Match3.Models.SeasonsHashes
{
    public class SeasonsHashesModel
    {
        public readonly Dictionary<int, string> Hashes = new Dictionary<int, string>();

        public SeasonsHashesModel()
        {
        }

        public SeasonsHashesModel(string serializedJson)
        {
            JSON json = new JSON(serializedJson);
            bool isSuccess = json.ToBoolean("success");

            // When success reads as false, Hashes stays empty.
            if (!isSuccess)
            {
                return;
            }

            JSON dataJsonObject = json.ToJSON("data");
            foreach (var keyValuePair in dataJsonObject.fields)
            {
                // JSON keys count from 1 and dictionary keys from 0, so the key "3" is stored as
                // 2.
                Hashes.Add(keyValuePair.Key.ToInt() - 1, keyValuePair.Value.ToString());
            }
        }

        public string Serialize()
        {
            JSON json = new JSON();
            // Always reports success, whatever Hashes holds.
            json.fields.Add("success", true);

            JSON dataJson = new JSON();
            foreach (var hash in Hashes)
            {
                // Adds the 1 back, so a model read from JSON writes the same keys it read.
                dataJson.fields.Add((hash.Key + 1).ToString(), hash.Value);
            }
            json.fields.Add("data", dataJson);

            return json.serialized;
        }
    }
}
