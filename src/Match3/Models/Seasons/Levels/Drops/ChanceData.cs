using System;

namespace Match3.Models.Seasons.Levels.Drops
{
    /// <summary>
    /// One weighted entry of a chance table: the subtype name (an enum name such as an ItemColor)
    /// and its weight.
    /// </summary>
    [Serializable]
    public class ChanceData
    {
        public string SubType;
        public float Chance;

        public ChanceData()
        {
        }

        public ChanceData(string subType, float chance)
        {
            SubType = subType;
            Chance = chance;
        }
    }
}
