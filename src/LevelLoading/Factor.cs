using System;
using System.Collections.Generic;
using JsonObject;

namespace LevelLoading
{
    /// <summary>
    /// The game's own code, written from its callers (Level, LevelFieldData): the level's
    /// "factor" object, the chance of each tile colour in the drop, keyed by colour name. As in
    /// the level tiles, "yellow" is ItemColor.Orange and "orange" is ItemColor.White.
    /// </summary>
    [Serializable]
    public class Factor
    {
        public List<ChanceData> Chances = new List<ChanceData>();

        public void ReadFromJson(JSON jsonObject)
        {
            Chances.Clear();
            Chances.Add(new ChanceData(ItemColor.Blue, jsonObject.ToFloat("blue")));
            Chances.Add(new ChanceData(ItemColor.Red, jsonObject.ToFloat("red")));
            Chances.Add(new ChanceData(ItemColor.Green, jsonObject.ToFloat("green")));
            Chances.Add(new ChanceData(ItemColor.Purple, jsonObject.ToFloat("purple")));
            Chances.Add(new ChanceData(ItemColor.Orange, jsonObject.ToFloat("yellow")));
            Chances.Add(new ChanceData(ItemColor.White, jsonObject.ToFloat("orange")));
        }

        [Serializable]
        public class ChanceData
        {
            public ItemColor Color;
            public float Value;

            public ChanceData(ItemColor color, float value)
            {
                Color = color;
                Value = value;
            }
        }
    }
}
