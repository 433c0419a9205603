/*
 * A serializable show rule: an id, an integer period, the show places it applies to, and a
 * level-events check that defaults to true.
 */
using System;
using System.Collections.Generic;
using Windows.RegularOffers;

namespace TemporalOffers
{
    [Serializable]
    public class ShowPeriodSetting
    {
        public string Id;
        public int ShowPeriod;
        public List<PopupWindowShowPlace> CallReasons = new List<PopupWindowShowPlace>();
        public bool CheckLevelEvents = true;
    }
}
