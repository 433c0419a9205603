/*
 * A serializable automatic-start rule made of a type, a date string and an integer interval.
 */
using System;
using UnityEngine;

namespace TemporalOffers
{
    [Serializable]
    public class AutomaticStartSetting
    {
        public AutomaticStartType Type;
        public string Date;
        public int TimeAfterLastStart;
    }
}
