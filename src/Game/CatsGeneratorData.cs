/*
 * Holds the settings for a generator that spawns cats, read from one JSON entry, and picks which
 * cat kind to spawn. The constructor fills the fields only for entries whose type is yeti or
 * gremlin. GetCatType then compares a fresh random draw with ChanceSimpleYeti on each call.
 */
using System;
using Engine.Utils;
using JsonObject;
using UnityEngine;

namespace Game
{
    [Serializable]
    public class CatsGeneratorData : BaseGeneratorData
    {
        public int Step;
        public int MaxCount;

        public bool IsInfinityCount;

        public int MaxCountOnField;

        public float ChanceSimpleYeti;

        public bool StopGenerateIfTaskComplete;

        private const string TYPE_KEY = "type";
        private const string COL_KEY = "col";
        private const string ROW_KEY = "row";
        private const string MAXCOUNT_KEY = "maxCount";
        private const string MAX_ON_FIELD_KEY = "maxOnField";
        private const string STEP_KEY = "step";
        private const string INFINITY_KEY = "infinityMaxCount";
        private const string TARGET_STOP_KEY = "targetStop";
        private const string FACTOR_KEY = "factor";

        public CatsGeneratorData(JSON json)
        {
            // Entries of any other type return here with every field, Coords included, left at its
            // default.
            if (json.ToString(TYPE_KEY) != "yeti" &&
                json.ToString(TYPE_KEY) != "gremlin")
            {
                return;
            }

            Step = json.ToInt(STEP_KEY);
            Coords = new ItemCoords(json.ToInt(COL_KEY), json.ToInt(ROW_KEY));
            MaxCount = json.ToInt(MAXCOUNT_KEY);
            IsInfinityCount = json.ToBoolean(INFINITY_KEY);
            MaxCountOnField = json.ToInt(MAX_ON_FIELD_KEY);
            StopGenerateIfTaskComplete = json.ToBoolean(TARGET_STOP_KEY);
            // The threshold is read from inside the factor object under the key "1", not from the
            // top level of the entry.
            ChanceSimpleYeti = json.ToJSON(FACTOR_KEY).ToFloat("1");
        }

        public CatType GetCatType()
        {
            // A draw at or below ChanceSimpleYeti gives Yeti and a draw above it gives Gremlin.
            // With ChanceSimpleYeti 0.7, a draw of 0.5 gives Yeti and a draw of 0.8 gives Gremlin.
            var rnd = GameRandom.Range(0, 1f);
            return rnd > ChanceSimpleYeti ? CatType.Gremlin : CatType.Yeti;
        }
    }
}
