/*
 * Parameters for the seasons list window: a callback that takes a season number to switch to, and
 * the current season number.
 */
using System;

namespace Windows.SeasonsList
{
    public class SeasonsListWindowParams : IWindowParams
    {
        public readonly Action<int> SwitchSeason;
        public readonly int CurrentSeason;

        public SeasonsListWindowParams(Action<int> switchSeason, int currentSeason)
        {
            SwitchSeason = switchSeason;
            CurrentSeason = currentSeason;
        }
    }
}
