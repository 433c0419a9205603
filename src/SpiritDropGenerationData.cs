using Game;
using UnityEngine;

// The game's own code, written from its callers: the drop settings of spirits, read like the
// bomb drop (BombDropGenerationData): one chance per colour from the drop's factors, named like
// the level tiles ("spirit_<colour>", where "yellow" is ItemColor.Orange and "orange" is
// ItemColor.White), and the moves a dropped spirit gets.
public class SpiritDropGenerationData : FactorItemGenerationData<ItemColor>
{
    public int SpiritMoves;

    public SpiritDropGenerationData(LevelLoading.BaseDrop drop) : base(drop)
    {
    }

    public ItemColor GetRandomizedColor()
    {
        return GetRandomizedItem();
    }

    protected override void ReadChances(LevelLoading.BaseDrop drop)
    {
        LevelLoading.SpiritDrop spiritDrop = drop as LevelLoading.SpiritDrop;
        if (spiritDrop != null)
        {
            AddChance(ItemColor.Blue, "spirit_blue", spiritDrop);
            AddChance(ItemColor.Green, "spirit_green", spiritDrop);
            AddChance(ItemColor.White, "spirit_orange", spiritDrop);
            AddChance(ItemColor.Red, "spirit_red", spiritDrop);
            AddChance(ItemColor.Orange, "spirit_yellow", spiritDrop);
            AddChance(ItemColor.Purple, "spirit_purple", spiritDrop);
            SpiritMoves = spiritDrop.spiritMoves;
        }
        else
        {
            Debug.LogError("Cannot find chances & moves for spirit drop");
        }
    }

    private void AddChance(ItemColor color, string value, LevelLoading.SpiritDrop drop)
    {
        Chances.Add(color, new ChanceData(ReadChance(drop.factors, value)));
    }
}
