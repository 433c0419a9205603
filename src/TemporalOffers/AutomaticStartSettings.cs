/*
 * A serializable wrapper around the list of automatic-start rules, which starts empty.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace TemporalOffers
{
    [Serializable]
    public class AutomaticStartSettings
    {
        public List<AutomaticStartSetting> Settings = new List<AutomaticStartSetting>();
    }
}
