/*
 * Carries the zero-based day to highlight, which each Day compares with its list index, and the
 * callback run after the take button closes the window.
 */
using System;

namespace Windows.DailyRewards
{
    public class DailyRewardsWindowParams : IWindowParams
    {
        #region PublicFields

        public readonly int DayNumber;
        public readonly Action OnClose;

        #endregion

        #region Constructors

        public DailyRewardsWindowParams(int dayNumber, Action onClose)
        {
            DayNumber = dayNumber;
            OnClose = onClose;
        }

        #endregion
    }
}
