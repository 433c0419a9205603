/*
 * Holds per-player state for rotating pop-up windows. The two dates and the last window id are
 * saved to JSON, while the three JsonIgnore flags exist only for the current run.
 */
namespace Models.Roots.Players.Other
{
    using System;
    using Newtonsoft.Json;
    using global::Windows;

    public class WindowsRotationModel : ModelNode
    {
        /// <summary>
        /// Starts at yesterday, and the gift date at two days ago, so a fresh model's dates never
        /// equal today.
        /// </summary>
        [JsonProperty("invite_window_date")]
        public DateTime InviteWindowDate = DateTime.Today.AddDays(-1);

        [JsonProperty("last_opened_window")]
        public WindowId LastRotationWindowId = WindowId.LivesGift;

        [JsonProperty("lives_gift_window_date")]
        public DateTime LivesGiftWindowDate = DateTime.Today.AddDays(-2);

        [JsonIgnore]
        public bool DidUserSeeWindowOnAppStartOrUnpause;

        [JsonIgnore]
        public bool DidUserSeeFairytaleWindow;

        [JsonIgnore]
        public bool DidUserSeeAdventureWindow;
    }
}
