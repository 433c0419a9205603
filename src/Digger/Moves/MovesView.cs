/*
 * Shows the move count and spawns the item that flies from a world point to the counter's target.
 */
using UnityEngine;

namespace Digger.Moves
{
    public class MovesView : MonoBehaviour
    {
        [SerializeField] private TextMeshController _moves;
        [SerializeField] private GameObject _moveItemPrefab;
        [SerializeField] private Camera _groundCamera;
        [SerializeField] private Camera _guiCamera;
        [SerializeField] private GameObject _targetForMoveItem;

        public void SetMoves(int value)
        {
            _moves.SetText(value.ToString());
        }

        public void AnimateScoreItem(Vector3 position)
        {
            var moveItem = Instantiate(_moveItemPrefab);
            // The ground and GUI cameras differ, so the point goes from world to screen through
            // one camera and back to world through the other, keeping the same on-screen spot.
            var screenPos = _groundCamera.WorldToScreenPoint(position);
            var worldPos = _guiCamera.ScreenToWorldPoint(screenPos);
            moveItem.transform.position = worldPos;
            var moveItemComponent = moveItem.GetComponent<MoveItem>();
            moveItemComponent.Fly(_targetForMoveItem.transform.position);
        }
    }
}
