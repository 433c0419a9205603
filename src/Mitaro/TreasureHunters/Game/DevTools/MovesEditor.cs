/*
 * Dev-tool panel for the move counter: Start sets up an integer field limited to 0–99 that starts
 * at the remaining moves, and confirming passes the field's value to InitializeMoves.
 */
using Mitaro.TreasureHunters.Game.Moves;
using Mitaro.TreasureHunters.Menu.DevTools;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Game.DevTools
{
    public class MovesEditor : MonoBehaviour
    {
        [Inject]
        private readonly IMovesController _movesController;

        [SerializeField]
        private IntField _movesField;

        private void Start()
        {
            _movesField.Initialize(0, 99, _movesController.RemainingMoves, null);
        }

        private void OnConfirmButtonClick()
        {
            _movesController.InitializeMoves(_movesField.GetValue());
        }
    }
}
