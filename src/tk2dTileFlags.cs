/// <summary>
/// Flags occupy bits 24 to 26, so FlipX|Rot90 is 0x5000000 and bits 0 to 23 hold no flag.
/// </summary>
[System.Flags]
public enum tk2dTileFlags
{
    None = 0,
    FlipX = 1 << 24,
    FlipY = 1 << 25,
    Rot90 = 1 << 26,
}
