/*
 * Parses the best-scores reply by walking the "data" array in order. Each element becomes a
 * BestScoreResponseItem holding a ppid and a Level read from the element's own "data" object, so
 * the list keeps the server's order.
 */
using System.Collections.Generic;
using JsonObject;

namespace ServerDataModel
{
    public class BestScoreResponse : BaseServerResponse
    {
        public List<BestScoreResponseItem> data;
        public const string DATA_KEY = "data";
        public BestScoreResponse()
            : base()
        {
            data = new List<BestScoreResponseItem>();
        }

        public override void ReadFromJson(JSON jsonObject)
        {
            base.ReadFromJson(jsonObject);
            // Each element is read as a JSON object; the list is not cleared first, so a second
            // read appends to it.
            JSON[] responsesArray = jsonObject.ToArray<JSON>(DATA_KEY);
            foreach (var bestScoreJsonItem in responsesArray)
            {
                BestScoreResponseItem newBestScore = new BestScoreResponseItem();
                newBestScore.ReadFromJson(bestScoreJsonItem);
                data.Add(newBestScore);
            }
        }
    }

    public class BestScoreResponseItem
    {
        public Level data;
        public string ppid;
        public const string DATA_KEY = "data";
        public const string PPID_KEY = "ppid";

        public BestScoreResponseItem() : base()
        {
            data = new Level();
        }

        public void ReadFromJson(JSON json)
        {
            data.ReadFromJson(json.ToJSON(DATA_KEY));
            ppid = json.ToString(PPID_KEY);
        }
    }
}
