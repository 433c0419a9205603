/*
 * Reads owl generator settings from level JSON of type "bird" and draws a colour by weight. The
 * constructor makes one entry per ItemColor except None and lays the positive weights end to end
 * as ranges. _chanceMaxRange holds their total. GetRandomizedColor rolls within that total and
 * returns the colour whose range holds the roll.
 */
using JsonObject;
using System;
using System.Collections.Generic;
using System.Linq;

[Serializable]
public class OwlGeneratorData : BaseGeneratorData
{
    /// <summary>
    /// The weight of one colour and the half-open range [MinValue, MaxValue) it covers. All three
    /// stay zero for an unused colour.
    /// </summary>
    [Serializable]
    public class ChanceValueData
    {
        public float Chance;
        public float MaxValue;
        public float MinValue;
    }

    [Serializable]
    public class ChanceData
    {
        public ItemColor Color;
        public ChanceValueData Data = new ChanceValueData();

        public ChanceData(ItemColor color)
        {
            Color = color;
        }
    }

    #region KeysAtLevelJson
    private const string TYPE_KEY = "type";
    private const string COL_KEY = "col";
    private const string ROW_KEY = "row";
    private const string FACTOR_KEY = "factor";
    private const string MAXCOUNT_KEY = "maxCount";
    private const string MAX_ON_FIELD_KEY = "maxOnField";
    private const string STEP_KEY = "step";
    private const string INFINITY_KEY = "infinityMaxCount";
    private const string TARGET_STOP_KEY = "targetStop";
    #endregion

    public int Step;
    public int MaxCount;
    public bool IsInfinityCount;
    public int MaxCountOnField;
    public bool StopGenerateIfTaskComplete;

    public List<ChanceData> Chances;
    [UnityEngine.SerializeField]
    private float _chanceMaxRange;

    public OwlGeneratorData(JSON json)
    {
        Chances = new List<ChanceData>();

        if (json.ToString(TYPE_KEY) == "bird")
        {
            #region Create_Chances
            // Enum.GetValues returns the colours in order of their values, and that order sets the
            // order of the ranges.
            foreach (var item in Enum.GetValues(typeof(ItemColor)).Cast<ItemColor>())
            {
                if (item != ItemColor.None)
                {
                    Chances.Add(new ChanceData(item));
                }
            }
            #endregion

            Step = json.ToInt(STEP_KEY);
            Coords = new ItemCoords(json.ToInt(COL_KEY), json.ToInt(ROW_KEY));
            MaxCount = json.ToInt(MAXCOUNT_KEY);
            IsInfinityCount = json.ToBoolean(INFINITY_KEY);
            MaxCountOnField = json.ToInt(MAX_ON_FIELD_KEY);

            Step = json.ToInt(STEP_KEY);
            StopGenerateIfTaskComplete = json.ToBoolean(TARGET_STOP_KEY);

            _chanceMaxRange = 0f;

            foreach (ChanceData chance in Chances)
            {
                // Each weight is read from the "factor" object under "bird_" plus the colour's
                // server name.
                chance.Data.Chance = json.ToJSON(FACTOR_KEY).ToFloat($"bird_{chance.Color.GetServerName()}");

                // Only positive weights get a range. For weights 2 then 1, the first colour covers
                // [0, 2), the second [2, 3), and the total is 3.
                if (chance.Data.Chance > 0)
                {
                    chance.Data.MinValue = _chanceMaxRange;
                    chance.Data.MaxValue = _chanceMaxRange + chance.Data.Chance;

                    _chanceMaxRange = chance.Data.MaxValue;
                }
            }
        }
    }

    public ItemColor GetRandomizedColor()
    {
        // The float Range can also return the upper bound itself.
        float rand = UnityEngine.Random.Range(0, _chanceMaxRange);

        foreach (ChanceData data in Chances)
        {
            if (data.Data.MaxValue >= 0 && data.Data.MinValue >= 0 &&
                rand >= data.Data.MinValue && rand < data.Data.MaxValue)
            {
                return data.Color;
            }
        }

        // Reached when the roll equals the total, which no half-open range holds, or when no
        // weight is positive.
        return ItemColor.Blue;
    }
}
