/*
 * Holds one drop type's generation settings and maps each field to a fixed key of a level-file
 * JSON object. ReadFromJson sets the fields from that object and ToJson writes the same keys back.
 * Subclasses call the base method first and then add their own keys.
 */
using System;
using System.Linq;

namespace Match3.Models.Seasons.Levels.Drops
{
    /// <summary>
    /// The level rules of one dropping item type: active columns, a limit on the field count, a
    /// step counted in tiles or moves and a total to generate (0 means no limit).
    /// </summary>
    [Serializable]
    public class DropModel
    {
        private const string ABILITY_KEY = "ability";
        private const string TARGETINPUTS_KEY = "targetInputs";
        private const string STEP_KEY = "step";
        private const string MAXONFIELD_KEY = "maxOnField";
        private const string MAX_KEY = "max";
        private const string STEP_TYPE_KEY = "stepType";
        private const string IN_ONE_MOVE_KEY = "maxInOneMove";
        private const string TARGET_STOP_KEY = "targetStop";
        private const string FORCE_KEY = "forceGeneration";
        private const string ALL_COLUMNS_KEY = "forceAllColumns";
        private const string UNLIM_ON_FIELD_KEY = "forceUnlimOnField";

        public bool IsActive;
        /// <summary>
        /// Nine columns. A shorter "targetInputs" array fills only the first entries, and a longer
        /// one is cut to nine.
        /// </summary>
        public bool[] ActiveColumns = new bool[9];
        public StepType StepType;
        public int Step;
        public int MaxCountOnField;
        public int CountToBeGenerated;
        public int CountCanBeGeneratedInOneMove;
        public bool StopGenerationIfTaskComplete;
        public bool ForceGenerationStep;
        public bool AllColumnsAreActive;
        public bool UnlimMaxCountOnField;

        public bool IsInfinity
        {
            // A total of zero generates without limit; any other value is the total.
            get { return CountToBeGenerated == 0; }
        }

        public virtual void ReadFromJson(JsonObject.JSON json)
        {
            // A null object leaves every field at its current value, ActiveColumns included.
            if (json == null)
                return;

            IsActive = json.ToBoolean(ABILITY_KEY);
            Step = json.ToInt(STEP_KEY);
            MaxCountOnField = json.ToInt(MAXONFIELD_KEY);
            CountToBeGenerated = json.ToInt(MAX_KEY);
            // The step type is stored as its integer and cast back here, and ToJson writes the
            // same integer out.
            StepType = (StepType) json.ToInt(STEP_TYPE_KEY);
            CountCanBeGeneratedInOneMove = json.ToInt(IN_ONE_MOVE_KEY);
            StopGenerationIfTaskComplete = json.ToBoolean(TARGET_STOP_KEY);
            ForceGenerationStep = json.ToBoolean(FORCE_KEY);
            AllColumnsAreActive = json.ToBoolean(ALL_COLUMNS_KEY);
            UnlimMaxCountOnField = json.ToBoolean(UNLIM_ON_FIELD_KEY);

            var input = json.ToArray<bool>(TARGETINPUTS_KEY);
            // Columns past the input's length keep their previous values: a 5-entry array sets
            // columns 0 to 4 and leaves 5 to 8 as they were.
            if (input != null)
                Array.Copy(input, ActiveColumns, Math.Min(input.Length, ActiveColumns.Length));
        }

        public virtual JsonObject.JSON ToJson()
        {
            // ActiveColumns.ToArray() writes a copy, so later changes to the model's columns do
            // not alter the returned JSON.
            return new JsonObject.JSON
            {
                fields =
                {
                    {ABILITY_KEY, IsActive},
                    {TARGETINPUTS_KEY, ActiveColumns.ToArray()},
                    {STEP_KEY, Step},
                    {MAXONFIELD_KEY, MaxCountOnField},
                    {MAX_KEY, CountToBeGenerated},
                    {STEP_TYPE_KEY, (int) StepType},
                    {IN_ONE_MOVE_KEY, CountCanBeGeneratedInOneMove},
                    {TARGET_STOP_KEY, StopGenerationIfTaskComplete},
                    {FORCE_KEY, ForceGenerationStep},
                    {ALL_COLUMNS_KEY, AllColumnsAreActive},
                    {UNLIM_ON_FIELD_KEY, UnlimMaxCountOnField}
                }
            };
        }
    }
}
