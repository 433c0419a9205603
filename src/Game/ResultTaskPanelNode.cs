/*
 * Shows a target's sprite with one of two marks: the check mark when its quantity is zero, the
 * uncomplete mark otherwise.
 */
using UnityEngine;

namespace Game
{
    public class ResultTaskPanelNode : TaskPanelNode
    {
        [SerializeField]
        private GameObject _uncompleteCheckMark;

        public override void Initialize(LevelTarget data)
        {
            _sprite.SetSprite(_taskGraphicsController.GetSpriteName(data));

            var isComplete = data.Quantity == 0;
            _checkMark.gameObject.SetActive(isComplete);
            _uncompleteCheckMark.gameObject.SetActive(!isComplete);
        }
    }
}
