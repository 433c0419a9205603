/*
 * A task node that shows the task sprite and exactly one of two marks: completed when no count
 * remains, uncompleted otherwise.
 */
using UnityEngine;

namespace Game_Legacy
{
    public class ResultTaskPanelNode : TaskPanelNode
    {
        [SerializeField] private GameObject _uncompleteCheckMark;
        
        public override void Initialize(Task data)
        {
            _sprite.SetSprite(data.GetSpriteName());
            bool completed = data.RemainingCount == 0;
            _checkMark.gameObject.SetActive(completed);
            _uncompleteCheckMark.gameObject.SetActive(!completed);
        }
    }
}
