/*
 * Reads cat generator settings from a level JSON object and decides, for each spawn, which kind of
 * cat to make. Only the types "yeti" and "gremlin" fill the fields; other types leave them at
 * their defaults.
 */
namespace Mitaro.TreasureHunters.Game
{
    using System;

    [Serializable]
    public class CatsGeneratorData : BaseGeneratorData
    {
        private const string TYPE_KEY = "type";
        private const string COL_KEY = "col";
        private const string ROW_KEY = "row";
        private const string MAXCOUNT_KEY = "maxCount";
        private const string MAX_ON_FIELD_KEY = "maxOnField";
        private const string STEP_KEY = "step";
        private const string INFINITY_KEY = "infinityMaxCount";
        private const string TARGET_STOP_KEY = "targetStop";
        private const string FACTOR_KEY = "factor";

        public int Step;
        public int MaxCount;
        public bool IsInfinityCount;
        public int MaxCountOnField;
        public float ChanceSimpleYeti;
        public bool StopGenerateIfTaskComplete;

        public CatsGeneratorData(JsonObject.JSON json)
        {
            var globalType = json.ToString(TYPE_KEY);

            if (globalType == "yeti" || globalType == "gremlin")
            {
                this.Step = json.ToInt(STEP_KEY);
                this.Coords = new ItemCoords(json.ToInt(COL_KEY), json.ToInt(ROW_KEY));
                this.MaxCount = json.ToInt(MAXCOUNT_KEY);
                this.IsInfinityCount = json.ToBoolean(INFINITY_KEY);
                this.MaxCountOnField = json.ToInt(MAX_ON_FIELD_KEY);
                this.StopGenerateIfTaskComplete = json.ToBoolean(TARGET_STOP_KEY);
                
                // The chance of a simple cat is the float under key "1" in the factor object.
                this.ChanceSimpleYeti = json.ToJSON(FACTOR_KEY).ToFloat("1");
            }
        }

        public CatType GetCatType()
        {
            // A uniform draw above the threshold gives a big cat, so with ChanceSimpleYeti 0.7
            // about seven in ten cats are simple; at 1 every cat is simple.
            var rate = GameRandom.Range(0f, 1f);
            return rate > this.ChanceSimpleYeti ? CatType.Big : CatType.Simple;
        }
    }
}
