/*
 * Maps a bonus id to the short name used as an analytics label, so Line becomes v_line and Rhombus
 * becomes cannon.
 */
using Scenes.Match3.Bonuses;
using Utils.Extensions;

namespace Analytics.Main.Events.Match3.Components
{
    public static class BonusNameGetter
    {
        public static string Get(BonusId bonusId)
        {
            switch (bonusId)
            {
                case BonusId.Line:
                    return "v_line";
                case BonusId.Mixer:
                    return "shuffle";
                case BonusId.Single:
                    return "one_tile";
                case BonusId.CrossLines:
                    return "storm";
                case BonusId.Rhombus:
                    return "cannon";
                // Unmapped ids are logged and yield an empty string, so callers get an empty label
                // rather than an exception.
                default:
                    Log.Info("No implementation for " + bonusId, LogContext.Default);
                    return string.Empty;
            }
        }
    }
}
