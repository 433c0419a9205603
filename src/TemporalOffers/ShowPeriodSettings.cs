/*
 * A serializable wrapper around the list of show-period rules, which starts empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TemporalOffers
{
    [Serializable]
    public class ShowPeriodSettings
    {
        public List<ShowPeriodSetting> Settings = new List<ShowPeriodSetting>();
    }
}
