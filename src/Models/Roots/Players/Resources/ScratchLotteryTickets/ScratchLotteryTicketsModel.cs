/*
 * Stores the saved scratch lottery ticket count and broadcasts every write through the
 * TicketsCount setter, which also keeps the count from going below zero.
 */
namespace Models.Roots.Players.Resources.ScratchLotteryTickets
{
    using Models.Roots.Players.Resources.ScratchLotteryTickets.Signals;
    using Newtonsoft.Json;
    using CodeStage.AntiCheat.ObscuredTypes;
    using Prefs;
    using UnityEngine;
    using Zenject;

    public class ScratchLotteryTicketsModel : ModelNode, IInjectable
    {
        [JsonIgnore]
        private ScratchLotteryTicketsCountHasBeenChanged _scratchLotteryTicketsCountHasBeenChanged;

        /// <summary>
        /// Serialized through the private field, so loading bypasses the setter and fires no
        /// signal. A new player starts with one ticket.
        /// </summary>
        [JsonProperty("tickets_count")]
        private ObscuredInt _ticketsCount = 1;

        #region Properties

        [JsonIgnore]
        public ObscuredInt TicketsCount
        {
            get { return _ticketsCount; }
            set
            {
                // Negative values clamp to zero; for example, setting -3 stores 0.
                _ticketsCount = Mathf.Max(value, 0);
                // Fires on every assignment, even an unchanged value. Construct must have run
                // first, because the signal field is null until then.
                _scratchLotteryTicketsCountHasBeenChanged.Fire(_ticketsCount);
            }
        }

        #endregion

        #region Injections

        [Inject]
        public void Construct(ScratchLotteryTicketsCountHasBeenChanged scratchLotteryTicketsCountHasBeenChanged)
        {
            _scratchLotteryTicketsCountHasBeenChanged = scratchLotteryTicketsCountHasBeenChanged;
        }

        #endregion
    }
}
