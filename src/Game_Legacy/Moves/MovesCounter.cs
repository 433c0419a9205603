/*
 * Shows the moves count as text and reads it back by parsing that text, so Moves throws if the
 * text is not an integer.
 */
using UnityEngine;

namespace Game_Legacy.Moves
{
    public class MovesCounter : MonoBehaviour
    {
        [SerializeField]
        private TextMeshController _moves;

        public int Moves => int.Parse(_moves.Text);

        public void SetMoves(int moves)
        {
            _moves.SetText(moves.ToString());
        }
    }
}
