/*
 * Reads bug generator settings from a level JSON object: position, allowance, on-field limit,
 * pacing step and whether to stop once the bug task is done. Only a type of "elf" fills the
 * fields; any other type leaves every field at zero or false, including the coordinates.
 */
namespace Mitaro.TreasureHunters.Game
{
    using System;

    [Serializable]
    public class BugGeneratorData : BaseGeneratorData
    {
        private const string TYPE_KEY = "type";
        private const string COL_KEY = "col";
        private const string ROW_KEY = "row";
        private const string MAXCOUNT_KEY = "maxCount";
        private const string MAX_ON_FIELD_KEY = "maxOnField";
        private const string STEP_KEY = "step";
        private const string INFINITY_KEY = "infinityMaxCount";
        private const string TARGET_STOP_KEY = "targetStop";
        
        /// <summary>
        /// Number of destroyed tiles required between two bugs.
        /// </summary>
        public int Step;
        public int MaxCount;
        public bool IsInfinityCount;
        public int MaxCountOnField;
        public bool StopGenerateIfTaskComplete;
        
        public BugGeneratorData(JsonObject.JSON json)
        {
            var globalType = json.ToString(TYPE_KEY);

            if (globalType == "elf")
            {
                this.Step = json.ToInt(STEP_KEY);
                this.Coords = new ItemCoords(json.ToInt(COL_KEY), json.ToInt(ROW_KEY));
                this.MaxCount = json.ToInt(MAXCOUNT_KEY);
                this.IsInfinityCount = json.ToBoolean(INFINITY_KEY);
                this.MaxCountOnField = json.ToInt(MAX_ON_FIELD_KEY);
                this.Step = json.ToInt(STEP_KEY);
                this.StopGenerateIfTaskComplete = json.ToBoolean(TARGET_STOP_KEY);
            }
        }
    }
}
