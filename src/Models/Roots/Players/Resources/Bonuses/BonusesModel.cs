// The saved bonuses (no file of the project held them), written from their callers: GetBonusCount(id),
// SetBonusCount(id, count), GetAndIncreaseBonusUsageId() for the analytics' use counter, and
// InitializeAfterLoading() from the resources after a load; readers listen to BonusCountHasBeenChanged(id, count).
using System;
using System.Collections.Generic;
using Models.Roots.Players.Resources.Bonuses.Signals;
using Newtonsoft.Json;
using Scenes.Match3.Bonuses;
using Zenject;

namespace Models.Roots.Players.Resources.Bonuses
{
    public class BonusesModel : ModelNode, IInjectable
    {
        [JsonIgnore]
        private BonusCountHasBeenChanged _bonusCountHasBeenChanged;

        [JsonProperty("counts")]
        private Dictionary<BonusId, int> _counts = new Dictionary<BonusId, int>();

        [JsonProperty("usage_id")]
        private int _usageId;

        /// <summary>
        /// Gives every bonus a count (0 when a save holds none for it).
        /// </summary>
        public void InitializeAfterLoading()
        {
            foreach (BonusId bonusId in Enum.GetValues(typeof(BonusId)))
            {
                if (!_counts.ContainsKey(bonusId))
                    _counts[bonusId] = 0;
            }
        }

        public int GetBonusCount(BonusId bonusId)
        {
            int count;
            return _counts.TryGetValue(bonusId, out count) ? count : 0;
        }

        /// <summary>
        /// Saves the model and fires BonusCountHasBeenChanged when the count differs.
        /// </summary>
        public void SetBonusCount(BonusId bonusId, int count)
        {
            if (GetBonusCount(bonusId) == count)
                return;
            _counts[bonusId] = count;
            SetDirty();
            if (_bonusCountHasBeenChanged != null)
                _bonusCountHasBeenChanged.Fire(bonusId, count);
        }

        /// <summary>
        /// A bonus's count as GetBonusCount/SetBonusCount give and set it; the reward applier and the bonus
        /// managers index the model by bonus id.
        /// </summary>
        [JsonIgnore]
        public int this[BonusId bonusId]
        {
            get { return GetBonusCount(bonusId); }
            set { SetBonusCount(bonusId, value); }
        }

        /// <summary>
        /// The number of this use of a bonus: 1 for the first.
        /// </summary>
        public int GetAndIncreaseBonusUsageId()
        {
            _usageId++;
            SetDirty();
            return _usageId;
        }

        [Inject]
        public void Construct(BonusCountHasBeenChanged bonusCountHasBeenChanged)
        {
            _bonusCountHasBeenChanged = bonusCountHasBeenChanged;
        }
    }
}
