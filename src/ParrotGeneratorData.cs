/*
 * Parses parrot generator settings from level JSON of type "elf_girl" and picks a colour at random
 * in proportion to per-colour weights. Each colour except None gets an entry, and positive weights
 * become adjacent ranges starting at zero. _chanceMaxRange keeps their sum for GetRandomizedColor
 * to roll against. Any other JSON type leaves the list empty and every setting at its default.
 */
using JsonObject;
using System;
using System.Collections.Generic;
using System.Linq;

[Serializable]
public class ParrotGeneratorData : BaseGeneratorData
{
    /// <summary>
    /// A colour's weight and the range [MinValue, MaxValue) assigned to it. Zero-weight colours
    /// keep an empty range at zero.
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

    public ParrotGeneratorData(JSON json)
    {
        Chances = new List<ChanceData>();

        if (json.ToString(TYPE_KEY) == "elf_girl")
        {
            #region Create_Chances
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
                // Weights come from the "factor" object under "elf_girl_" followed by the colour's
                // server name.
                chance.Data.Chance = json.ToJSON(FACTOR_KEY).ToFloat(string.Format("elf_girl_{0}", chance.Color.GetServerName()));

                // With weights 1, 0 and 3 in colour order, the ranges are [0, 1), none and [1, 4),
                // giving a total of 4.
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
        float rand = UnityEngine.Random.Range(0, _chanceMaxRange);

        foreach (var data in Chances)
        {
            // A zero-weight colour never matches, since no roll is both at least 0 and below 0.
            if (data.Data.MaxValue >= 0 && data.Data.MinValue >= 0 &&
                rand >= data.Data.MinValue && rand < data.Data.MaxValue)
            {
                return data.Color;
            }
        }

        // This fallback covers a roll equal to the total and the case where no weight is positive.
        return ItemColor.Blue;
    }
}
