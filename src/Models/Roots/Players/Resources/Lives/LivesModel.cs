// The saved lives (no file of the project held them), written from their callers: LivesCount is read, added to and
// set, AreLivesUnlimited() tells whether an unlimited lives period runs; readers listen to LivesCountHasBeenChanged.
using System;
using Models.Roots.Players.Resources.Lives.Signals;
using Newtonsoft.Json;
using Zenject;

namespace Models.Roots.Players.Resources.Lives
{
    public class LivesModel : ModelNode, IInjectable
    {
        [JsonIgnore]
        private LivesCountHasBeenChanged _livesCountHasBeenChanged;

        [JsonProperty("lives_count")]
        private int _livesCount = 5;

        /// <summary>
        /// The end (UTC) of the unlimited lives period; in the past when none runs.
        /// </summary>
        [JsonProperty("unlimited_lives_end_time")]
        public DateTime UnlimitedLivesEndTime = DateTime.MinValue;

        /// <summary>
        /// Setting it saves the model and fires LivesCountHasBeenChanged when the count differs.
        /// </summary>
        [JsonIgnore]
        public int LivesCount
        {
            get { return _livesCount; }
            set
            {
                var from = _livesCount;
                _livesCount = value;
                if (from == value)
                    return;
                SetDirty();
                if (_livesCountHasBeenChanged != null)
                    _livesCountHasBeenChanged.Fire(from, value);
            }
        }

        public bool AreLivesUnlimited()
        {
            return UnlimitedLivesEndTime > DateTime.UtcNow;
        }

        [Inject]
        public void Construct(LivesCountHasBeenChanged livesCountHasBeenChanged)
        {
            _livesCountHasBeenChanged = livesCountHasBeenChanged;
        }
    }
}
