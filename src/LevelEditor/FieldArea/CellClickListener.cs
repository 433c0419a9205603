/*
 * Turns mouse events on one collider region of a cell into callbacks, tagged with the region's
 * serialized EdgeType. Pressing left or right while over it reports a click. Entering it with a
 * button held reports an enter, which allows painting by dragging. Initialize must supply both
 * callbacks first.
 */
namespace LevelEditor.FieldArea
{
    using System;
    using LevelEditor.Signals;
    using Match3.Models.Seasons.Levels.Rows;
    using Scenes.Match3.Fields;
    using UnityEngine;

    public class CellClickListener : MonoBehaviour
    {
        public DrareRen.Match3.EdgeType EdgeType;

        private Action<MouseButtonType, DrareRen.Match3.EdgeType> _onClick;
        private Action<MouseButtonType, DrareRen.Match3.EdgeType> _onEnter;

        public void Initialize(Action<MouseButtonType, DrareRen.Match3.EdgeType> onClick,
            Action<MouseButtonType, DrareRen.Match3.EdgeType> onEnter)
        {
            _onClick = onClick;
            _onEnter = onEnter;
        }
        
        private void OnMouseOver()
        {
            // Reacts only in the frame a button goes down, not while it is held.
            if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
            {
                _onClick(GetMouseButtonType(), EdgeType);
            }
        }

        private void OnMouseEnter()
        {
            if (Input.GetMouseButton(0) || Input.GetMouseButton(1))
            {
                _onEnter(GetMouseButtonType(), EdgeType);
            }
        }

        private MouseButtonType GetMouseButtonType()
        {
            // When both buttons are held, left wins; otherwise right is assumed.
            return Input.GetMouseButton(0) ? MouseButtonType.Left : MouseButtonType.Right;
        }
    }
}
