/*
 * Holds the settings of a cat generator read from level JSON, and picks each spawned cat's type
 * from one probability. Settings load only when the JSON type is "yeti" or "gremlin". Any other
 * type leaves every field at its default, such as zero Step and MaxCount.
 */
using JsonObject;
using System;

[Serializable]
public class CatsGeneratorData : BaseGeneratorData
{
    #region KeysAtLevelJson
    private const string TYPE_KEY = "type";
    private const string COL_KEY = "col";
    private const string ROW_KEY = "row";
    private const string MAXCOUNT_KEY = "maxCount";
    private const string MAX_ON_FIELD_KEY = "maxOnField";
    private const string STEP_KEY = "step";
    private const string INFINITY_KEY = "infinityMaxCount";
    private const string TARGET_STOP_KEY = "targetStop";
    private const string FACTOR_KEY = "factor";
    #endregion

    public int Step;
    public int MaxCount;
    public bool IsInfinityCount;
    public int MaxCountOnField;
    public float[] Chances = new float[6];
    public float ChanceSimpleYeti;

    public bool StopGenerateIfTaskComplete;

    public CatsGeneratorData (JSON json)
    {
        if (json.ToString(TYPE_KEY) == "yeti" ||
            json.ToString(TYPE_KEY) == "gremlin")
        {
            Step = json.ToInt(STEP_KEY);
            Coords = new ItemCoords(json.ToInt(COL_KEY), json.ToInt(ROW_KEY));
            MaxCount = json.ToInt(MAXCOUNT_KEY);
            IsInfinityCount = json.ToBoolean(INFINITY_KEY);
            MaxCountOnField = json.ToInt(MAX_ON_FIELD_KEY);

            Step = json.ToInt(STEP_KEY);
            StopGenerateIfTaskComplete = json.ToBoolean(TARGET_STOP_KEY);

            // The probability sits inside the nested "factor" object under the key "1".
            ChanceSimpleYeti = json.ToJSON(FACTOR_KEY).ToFloat("1");
        }
    }

    public CatType GetCatType()
    {
        // With ChanceSimpleYeti 0.3, a roll of 0.25 gives Simple and 0.7 gives Drone, so about 30%
        // of cats are Simple. A value of 1 or more always gives Simple.
        float rand = UnityEngine.Random.Range(0f, 1f);

        return rand > ChanceSimpleYeti ? CatType.Drone : CatType.Simple;
    }
}
