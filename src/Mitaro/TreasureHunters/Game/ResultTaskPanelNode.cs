/*
 * Result-screen node that shows the target sprite and either the completed or the uncompleted
 * mark, chosen by whether Quantity is zero.
 */
using UnityEngine;

namespace Mitaro.TreasureHunters.Game
{
    public class ResultTaskPanelNode : TaskPanelNode
    {
        [SerializeField] private GameObject _uncompleteCheckMark;
        /// <summary>
        /// Does not call the base method, so no count text is set and no unknown-mode handler is
        /// subscribed.
        /// </summary>
        public override void Initialize(LevelTarget data)
        {
            _sprite.SetSprite(_taskGraphicsController.GetSpriteName(data));
            bool completeMarkActive = data.Quantity == 0;
            _checkMark.gameObject.SetActive(completeMarkActive);
            _uncompleteCheckMark.gameObject.SetActive(!completeMarkActive);
        }
    }
}
