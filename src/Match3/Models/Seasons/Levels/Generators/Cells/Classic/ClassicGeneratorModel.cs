/*
 * Holds a basic cell generator's settings: the JSON constructor reads the coordinates through the
 * base class, then the step, count, infinity flag, on-field cap and stop flag, and ToJson writes
 * the same keys back without adding a type field of its own.
 */
using System;

namespace Match3.Models.Seasons.Levels.Generators.Cells.Classic
{
    [Serializable]
    public class ClassicGeneratorModel : GeneratorModel
    {
        private const string MAXCOUNT_KEY = "maxCount";
        private const string MAX_ON_FIELD_KEY = "maxOnField";
        private const string STEP_KEY = "step";
        private const string INFINITY_KEY = "infinityMaxCount";
        private const string TARGET_STOP_KEY = "targetStop";

        public int Step;
        public int Count;
        public bool IsInfinityCount;
        public int MaxCountOnField;
        public bool StopGenerateIfTaskComplete;

        public ClassicGeneratorModel()
        {
        }

        public ClassicGeneratorModel(JsonObject.JSON json) : base(json)
        {
            Step = json.ToInt(STEP_KEY);
            // Count comes from "maxCount" and MaxCountOnField from "maxOnField", so the field
            // names don't match their keys.
            Count = json.ToInt(MAXCOUNT_KEY);
            IsInfinityCount = json.ToBoolean(INFINITY_KEY);
            MaxCountOnField = json.ToInt(MAX_ON_FIELD_KEY);
            StopGenerateIfTaskComplete = json.ToBoolean(TARGET_STOP_KEY);
        }

        public override JsonObject.JSON ToJson()
        {
            var json = base.ToJson();

            json.fields.Add(STEP_KEY, Step);
            json.fields.Add(MAXCOUNT_KEY, Count);
            json.fields.Add(INFINITY_KEY, IsInfinityCount);
            json.fields.Add(MAX_ON_FIELD_KEY, MaxCountOnField);
            json.fields.Add(TARGET_STOP_KEY, StopGenerateIfTaskComplete);

            return json;
        }
    }
}
