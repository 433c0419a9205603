/*
 * Shows a drop point's list of item ids as sprites, placed with an inspector layout that matches
 * how many are shown, and shows an arrow when the list is empty. Left and right mouse presses, and
 * entering with a button held, fire clicked signals carrying this Drop. Adding or removing a
 * DownItem also fires its own signals. The shown code has no path from the list back to any other
 * class except ContainsItem.
 */
namespace LevelEditor.FieldArea
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using LevelEditor.Signals;
    using Scenes.Match3.Items;
    using UnityEngine;
    using Zenject;

    public class Drop : MonoBehaviour
    {
        [Inject]
        private readonly DropLeftClickedSignal _dropLeftClickedTrigger;
        [Inject]
        private readonly DropRightClickedSignal _dropRightClickedTrigger;
        [Inject]
        private readonly DownItemDropAddedSignal _downItemDropAddedTrigger;
        [Inject]
        private readonly DownItemDropRemovedSignal _downItemDropRemovedTrigger;
        
        [SerializeField]
        private List<tk2dSprite> _sprites = new List<tk2dSprite>();
        [SerializeField]
        private GameObject _arrow;
        [SerializeField]
        private List<PositionsData> _positionsData = new List<PositionsData>();

        /// <summary>
        /// Can hold duplicates; each sprite slot shows the id at the same index.
        /// </summary>
        private List<ItemId> _dropItems = new List<ItemId>();

        public void AddItem(ItemId itemId)
        {
            // Duplicates are not checked, so the same id can appear more than once.
            _dropItems.Add(itemId);

            UpdateItems();

            switch (itemId)
            {
                    case ItemId.DownItem:
                        _downItemDropAddedTrigger.Fire();
                        break;
            }
        }

        public void RemoveItem(ItemId itemId)
        {
            if (_dropItems.Contains(itemId))
            {
                // Removes only the first occurrence of the id.
                _dropItems.Remove(itemId);
                UpdateItems();

                switch (itemId)
                {
                    case ItemId.DownItem:
                        _downItemDropRemovedTrigger.Fire();
                        break;
                }
            }
        }

        public void ClearItems()
        {
            // Goes through RemoveItem so a DownItem signal fires for each DownItem removed.
            while (_dropItems.Count > 0)
            {
                RemoveItem(_dropItems[0]);
            }

            UpdateItems();
        }

        public bool ContainsItem(ItemId itemId)
        {
            return _dropItems.Contains(itemId);
        }

        private void UpdateItems()
        {
            // Hides every slot, then turns on the first n slots for n items, so there must be at
            // least as many sprites as items.
            _sprites.ForEach(s => s.gameObject.SetActive(false));
            for (int i = 0; i < _dropItems.Count; i++)
            {
                _sprites[i].gameObject.SetActive(true);
                _sprites[i].SetSprite(GetSpriteName(_dropItems[i]));
            }

            var activeSprites = _sprites.Where(s => s.gameObject.activeSelf).ToList();

            if (activeSprites.Count > 0)
            {
                // First throws when no layout entry has an ElementsCount equal to the active
                // count; e.g. 2 items need an entry with ElementsCount 2, whose positions [0] and
                // [1] are used.
                var positions = _positionsData.First(d => d.ElementsCount == activeSprites.Count).Positions;

                for (int i = 0; i < activeSprites.Count; i++)
                {
                    activeSprites[i].transform.localPosition = positions[i];
                }
            }

            // The arrow is shown only when no item sprite is visible.
            _arrow.SetActive(activeSprites.Count == 0);
        }

        private string GetSpriteName(ItemId itemId)
        {
            switch (itemId)
            {
                case ItemId.Bomb:
                    return "BombBlue";
                case ItemId.DownItem:
                    return "down_item_compass";
                case ItemId.Medallion:
                    return "Medallion1";
                case ItemId.Spirit:
                    return "SpiritBlue";
                case ItemId.Rune:
                    return "Rune";
                case ItemId.Mark:
                    return "mark";
            }

            // Ids without their own sprite get an empty name.
            return string.Empty;
        }

        private void OnMouseOver()
        {
            if (Input.GetMouseButtonDown(0))
            {
                // Both checks run separately, so pressing both buttons in one frame fires both
                // signals.
                _dropLeftClickedTrigger.Fire(this);
            }

            if (Input.GetMouseButtonDown(1))
            {
                _dropRightClickedTrigger.Fire(this);
            }
        }

        private void OnMouseEnter()
        {
            // Entering with a button held fires again, which allows dragging across several drops.
            if (Input.GetMouseButton(0))
            {
                _dropLeftClickedTrigger.Fire(this);
            }
            
            if (Input.GetMouseButton(1))
            {
                _dropRightClickedTrigger.Fire(this);
            }
        }

        private void OnEnter()
        {
        }

        /// <summary>
        /// Inspector-set layout giving local positions for one particular number of visible
        /// sprites.
        /// </summary>
        [Serializable]
        private class PositionsData
        {
            public int ElementsCount;
            public List<Vector3> Positions = new List<Vector3>();
        }
    }
}
