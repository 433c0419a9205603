// The game's own timer text helper (no file of the project held it), written from its callers:
// timeLeft.FormatToTimer(TimerFormatType.X) for offer, lives and lock countdowns; TimerFormatType is in src.
using System;
using Language;

public static class TimeSpanExtensions
{
    /// <summary>
    /// HhMmSs: "hh:mm:ss" with all hours counted. DaysOrHhMmSs: "N " + the localized days word
    /// when a day or more is left, else "hh:mm:ss". DdHhMmOrHhMmSs: "dd:hh:mm" when a day or more
    /// is left, else "hh:mm:ss".
    /// </summary>
    public static string FormatToTimer(this TimeSpan time, TimerFormatType formatType = TimerFormatType.HhMmSs)
    {
        if (time.Days > 0)
        {
            if (formatType == TimerFormatType.DaysOrHhMmSs)
            {
                return time.Days + " " + LanguageController.GetText(LangElement.DaysKey);
            }
            if (formatType == TimerFormatType.DdHhMmOrHhMmSs)
            {
                return string.Format("{0:00}:{1:00}:{2:00}", time.Days, time.Hours, time.Minutes);
            }
        }
        return string.Format("{0:00}:{1:00}:{2:00}", (int) time.TotalHours, time.Minutes, time.Seconds);
    }
}
