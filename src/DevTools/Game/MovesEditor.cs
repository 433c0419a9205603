/*
 * Lets a developer set the remaining moves: the int field is initialized with 0, 99 and the
 * controller's current RemainingMoves, and confirming passes the field's value to InitializeMoves.
 */
using Game.Moves;
using UnityEngine;
using Zenject;

namespace DevTools.Game
{
    public class MovesEditor : MonoBehaviour
    {
        [SerializeField]
        private IntField _movesField;

        [Inject]
        private readonly IMovesController _movesController;
        
        private void Start()
        {
            _movesField.Initialize(0, 99, _movesController.RemainingMoves);
        }

        private void OnConfirmButtonClick()
        {
            _movesController.InitializeMoves(_movesField.GetValue());
        }
    }
}
