/*
 * Persisted portal state: completion time, two tutorial flags and per-crystal shown flags.
 */
using System;
using Newtonsoft.Json;
// ReSharper disable InconsistentNaming

namespace Models.Roots.Players.Meta.Portal
{
    public class PortalModel : ModelNode
    {
        [JsonProperty("complete_stamp")]
        public DateTime CompleteStamp = DateTime.UtcNow.AddYears(-1);
        
        [JsonProperty("map_tutor_completed")]
        public bool MapTutorialIsCompleted;
        
        [JsonProperty("window_tutor_completed")]
        public bool WindowTutorialIsCompleted;
        
        [JsonProperty("shown_crystals")]
        public bool[] ShownCrystals = new bool[6];

        public bool IsLocked()
        {
            // Locked for 48 hours after completion, compared in UTC; for example, completing at
            // 10:00 keeps it locked until 10:00 two days later.
            return DateTime.UtcNow < CompleteStamp.AddHours(48);
        }
    }
}
