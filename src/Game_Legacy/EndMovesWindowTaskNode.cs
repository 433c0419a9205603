/*
 * Shows a task's progress as done out of its maximum, and a check mark once nothing remains. It
 * does not call the base Initialize, so the count text is not repositioned and no mode handler is
 * attached.
 */
using UnityEngine;

namespace Game_Legacy
{
    public class EndMovesWindowTaskNode : TaskPanelNode
    {
        public override void Initialize(Task data)
        {
            _data = data;
            if (data.RemainingCount > 0)
            {
                // Example: Max 10 with 4 remaining reads "6/10".
                _countText.SetText(data.Max - data.RemainingCount + "/" + data.Max);
            }
            else
            {
                _countText.gameObject.SetActive(false);
            }
            UpdateGraphics();
            _checkMark.SetActive(_data.RemainingCount == 0);
        }
        
        protected override void UpdateGraphics()
        {
            _sprite.SetSprite(_data.GetSpriteName());
        }
    }
}
