/// <summary>
/// Timer layouts; DaysOrHhMmSs is 0, so unset values equal it.
/// </summary>
public enum TimerFormatType
{
    DaysOrHhMmSs,
    DdHhMmOrHhMmSs,
    HhMmSs
}
