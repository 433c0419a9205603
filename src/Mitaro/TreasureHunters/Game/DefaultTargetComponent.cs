/*
 * Turns mouse input on an item into injected Zenject signals. A press fires TargetableItemClicked
 * unless IsBlocked is set, and entering the item with the left button held fires
 * TargetableItemEntered. Initialize must run first to find the BaseItem that is sent.
 */
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Game
{
    public class DefaultTargetComponent : MonoBehaviour, ITargetComponent
    {
        [Inject] private readonly Signals.TargetableItemClicked.Trigger _targetableItemClickedTrigger;
        [Inject] private readonly Signals.TargetableItemEntered.Trigger _targetableItemEnteredTrigger;
        [SerializeField] private bool _isBlocked;
        
        public bool IsBlocked
        {
            get => _isBlocked;
            set => _isBlocked = value;
        }

        private BaseItem _item;

        public void Initialize()
        {
            _item = GetComponent<BaseItem>();
        }
        
        /// <summary>
        /// Unity sends OnMouseDown only to objects with a collider. While _isBlocked is true the
        /// press is dropped.
        /// </summary>
        private void OnMouseDown()
        {
            if (_isBlocked)
            {
                return;
            }
            
            _targetableItemClickedTrigger.Fire(_item);
        }

        /// <summary>
        /// Only a drag with the left button held fires the enter signal. Hovering without a button
        /// is ignored.
        /// </summary>
        private void OnMouseEnter()
        {
            if (!Input.GetMouseButton(0))
            {
                return;
            }

            _targetableItemEnteredTrigger.Fire(_item);
        }
    }
}
