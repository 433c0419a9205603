// The saved coins (no file of the project held them), written from their callers, which read CoinsCount, add to it
// and take from it, and listen to CoinsCountHasBeenChanged(from, to).
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json;
using Zenject;

namespace Models.Roots.Players.Resources.Coins
{
    public class CoinsModel : ModelNode, IInjectable
    {
        [JsonIgnore]
        private CoinsCountHasBeenChanged _coinsCountHasBeenChanged;

        [JsonProperty("coins_count")]
        private ObscuredInt _coinsCount;

        /// <summary>
        /// Setting it saves the model and fires CoinsCountHasBeenChanged when the count differs.
        /// </summary>
        [JsonIgnore]
        public ObscuredInt CoinsCount
        {
            get { return _coinsCount; }
            set
            {
                int from = _coinsCount;
                _coinsCount = value;
                if (from == value)
                    return;
                SetDirty();
                if (_coinsCountHasBeenChanged != null)
                    _coinsCountHasBeenChanged.Fire(from, value);
            }
        }

        [Inject]
        public void Construct(CoinsCountHasBeenChanged coinsCountHasBeenChanged)
        {
            _coinsCountHasBeenChanged = coinsCountHasBeenChanged;
        }
    }
}
