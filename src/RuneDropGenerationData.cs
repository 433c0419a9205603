/*
 * Rune drop data that adds nothing to BaseLevelDropData and passes the drop to it.
 */
using LevelLoading;
using Game;

public class RuneDropGenerationData : BaseLevelDropData
{
    public RuneDropGenerationData(BaseDrop drop) : base(drop)
    {
    }
}
