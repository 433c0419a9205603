/*
 * Lets an item be picked with the mouse. Select toggles the indicator object. A press on the item
 * publishes SelectableItemClick, and dragging onto it with the left button held publishes
 * SelectableItemEnter. Initialize must run first to find the BaseItem.
 */
using Mitaro.TreasureHunters.Game.Field.Events;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game
{
    public class DefaultSelectComponent : MonoBehaviour, ISelectComponent
    {
        [SerializeField] private GameObject _indicator;
        private BaseItem _item;
        
        public void Select(bool value)
        {
            _indicator.SetActive(value);
        }
        
        public void Initialize()
        {
            _item = GetComponent<BaseItem>();
        }

        private void OnMouseDown()
        {
            EventPublisher.Publish(new SelectableItemClick(_item));
        }

        /// <summary>
        /// Unity calls OnMouseEnter when the pointer enters the collider. The button check limits
        /// this to drags and ignores plain hovering.
        /// </summary>
        private void OnMouseEnter()
        {
            if (!Input.GetMouseButton(0))
            {
                return;
            }

            EventPublisher.Publish(new SelectableItemEnter(_item));
        }
    }
}
