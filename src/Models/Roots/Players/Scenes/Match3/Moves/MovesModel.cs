/*
 * Holds per-level move counters for the Match3 scene plus the saved free-moves state. Only
 * FreeMoves is serialized; the used, remaining and purchase counters reset to zero on each Match3
 * scene load. RemainingMoves broadcasts every write through MovesRemainingCountHasBeenChanged, and
 * the two flags derive availability from free-move usage and the purchase counter.
 */
namespace Models.Roots.Players.Scenes.Match3.Moves
{
    using Models.Roots.Players.Scenes.Match3.Moves.FreeMoves;
    using Models.Roots.Players.Scenes.Match3.Moves.Signals;
    using Newtonsoft.Json;
    using global::Scenes;
    using global::Scenes.Signals;
    using Zenject;

    public class MovesModel : IInjectable
    {
        [JsonProperty("free_moves")]
        public FreeMovesModel FreeMoves = new FreeMovesModel();

        [JsonIgnore]
        public int UsedMoves;

        [JsonIgnore]
        public int CountOfMovesPurchasing;

        [JsonIgnore]
        private int _remainingMoves;

        [JsonIgnore]
        private MovesRemainingCountHasBeenChanged _movesRemainingCountHasBeenChanged;

        [JsonIgnore]
        private SceneHasBeenLoaded _sceneHasBeenLoaded;

        #region Properties

        [JsonIgnore]
        public int RemainingMoves
        {
            get { return _remainingMoves; }
            set
            {
                _remainingMoves = value;
                // Stores any value, including negatives, and fires even when it is unchanged.
                // Construct must run first, since the signal field starts as null.
                _movesRemainingCountHasBeenChanged.Fire(_remainingMoves);
            }
        }

        [JsonIgnore]
        public bool AreFreeMovesAvailable
        {
            get
            {
                // All three conditions must hold: fewer than 3 uses today, none in this game, and
                // no move purchase yet this level. For example, UsingCount 2 with one purchase
                // gives false.
                return FreeMoves.UsingCount < 3 &&
                       !FreeMoves.DoesUserUseFreeMovesInCurrentGame &&
                       CountOfMovesPurchasing == 0;
            }
        }

        [JsonIgnore]
        public bool IsMovesPurchasingAvailable
        {
            // Allows up to five purchases: true for counts 0 to 4, false from 5 on.
            get { return CountOfMovesPurchasing < 5; }
        }

        #endregion

        #region Injections

        [Inject]
        public void Construct(MovesRemainingCountHasBeenChanged movesRemainingCountHasBeenChanged, SceneHasBeenLoaded sceneHasBeenLoaded)
        {
            _movesRemainingCountHasBeenChanged = movesRemainingCountHasBeenChanged;

            _sceneHasBeenLoaded = sceneHasBeenLoaded;
            _sceneHasBeenLoaded += OnSceneHasBeenLoaded;
        }

        #endregion

        private void OnSceneHasBeenLoaded(SceneId sceneId)
        {
            if (sceneId != SceneId.Match3)
            {
                return;
            }

            UsedMoves = 0;
            // Goes through the property, so this reset also fires the changed signal with 0.
            RemainingMoves = 0;
            CountOfMovesPurchasing = 0;
        }
    }
}
