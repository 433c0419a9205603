/*
 * Parses a best-score reply: first the success flag through the base class, then each element of
 * the data array into an item with one player's level stats.
 */
using System.Collections.Generic;
using SelmeTo.JsonObject;

namespace SelmeTo
{
    public class BestScoreResponse : ServerResponse
    {
        private const string DATA_KEY = "data";
        public readonly List<BestScoreResponseItem> Data = new List<BestScoreResponseItem>();

        public override void ReadFromJson(JSON jsonObject)
        {
            base.ReadFromJson(jsonObject);
            var array = jsonObject.ToArray<JSON>(DATA_KEY);
            // Items are added in the same order as in the array.
            foreach (var item in array)
            {
                var data = new BestScoreResponseItem();
                data.ReadFromJson(item);
                Data.Add(data);
            }
        }
    }
}
