/*
 * Shows which item types drop into each column above the level editor field and keeps them in step
 * with the level. On a level change it clears every Drop and refills it from the level's drops
 * model, one pass per item type. After that, and on each field update, it hides columns past the
 * level's column count and shifts itself to stay centred. Left and right clicks on a Drop add or
 * remove the item mapped from the selected tool. The user-changed signal fires only when a Drop
 * actually changed. Signal handlers are attached in Awake and detached in OnDestroy.
 */
using System.Collections.Generic;
using System.Linq;
using LevelEditor.Signals;
using LevelEditor.Tools;
using Match3.Models.Seasons.Levels.Drops;
using UnityEngine;
using Zenject;
using Scenes.Match3.Items;

namespace LevelEditor.FieldArea
{
    public class Drops : MonoBehaviour
    {
        [Inject] DropLeftClickedSignal _dropLeftClickedSignal;
        [Inject] DropRightClickedSignal _dropRightClickedSignal;
        [Inject] LevelChangedSignal _levelChangedSignal;
        [Inject] UserChangedFieldSignal _userChangedFieldTrigger;
        [Inject] FieldUpdatedSignal _fieldUpdatedSignal;
        [Inject] ToolsPanel _toolsPanel;

        [SerializeField] private List<Drop> _drops = new List<Drop>();


        /// <summary>
        /// Only the x component is read, as the base from which the column offset is added.
        /// </summary>
        private static Vector3 DEFAULT_POSITION = new Vector3(-280f, 432.6f, 58f);


        /// <summary>
        /// Entry i tells whether column i's Drop holds the item. Columns past the number of Drops
        /// stay false.
        /// </summary>
        public bool[] GetActiveColumns(ItemId itemId)
        {
            var result = new bool[9];
            for (int i = 0; i < _drops.Count; i++)
            {
                result[i] = _drops[i].ContainsItem(itemId);
            }
            return result;
        }

        public bool ContainsItem(ItemId itemId)
        {
            // True as soon as any Drop holds the item, regardless of whether its column is
            // currently active.
            return _drops.Any(d => d.ContainsItem(itemId));
        }

        private void Awake()
        {
            _dropLeftClickedSignal += OnDropLeftClicked;
            _dropRightClickedSignal += OnDropRightClicked;
            _levelChangedSignal += OnLevelChanged;
            _fieldUpdatedSignal += OnFieldUpdated;
        }
        private void OnDestroy()
        {
            _dropLeftClickedSignal -= OnDropLeftClicked;
            _dropRightClickedSignal -= OnDropRightClicked;
            _levelChangedSignal -= OnLevelChanged;
            _fieldUpdatedSignal -= OnFieldUpdated;
        }

        /// <summary>
        /// Adds only when the Drop lacks the item, so repeated clicks do not fire the user-changed
        /// signal again.
        /// </summary>
        private void OnDropLeftClicked(Drop drop)
        {
            if (_toolsPanel.SelectedTool == null)
                return;

            var itemType = GetItemTypeFromToolType(_toolsPanel.SelectedTool.ToolType);
            // Empty means the selected tool has no drop item, so the click is ignored.
            if (itemType == ItemId.Empty)
                return;

            if (!drop.ContainsItem(itemType))
            {
                drop.AddItem(itemType);
                _userChangedFieldTrigger.Fire(false);
            }
        }
        /// <summary>
        /// Mirror of the left click: removes and fires the user-changed signal only when the item
        /// was present.
        /// </summary>
        private void OnDropRightClicked(Drop drop)
        {
            if (_toolsPanel.SelectedTool == null)
                return;
            var itemType = GetItemTypeFromToolType(_toolsPanel.SelectedTool.ToolType);

            if (itemType == ItemId.Empty)
                return;

            if (drop.ContainsItem(itemType))
            {
                drop.RemoveItem(itemType);
                _userChangedFieldTrigger.Fire(false);
            }
        }

        /// <summary>
        /// Plain and stepwise tool variants map to the same item; Mark has a single tool. Any other
        /// tool yields Empty, which both click handlers treat as nothing to do.
        /// </summary>
        private ItemId GetItemTypeFromToolType(ToolType toolType)
        {
            switch (_toolsPanel.SelectedTool.ToolType)
            {
                case ToolType.BombStepwise:
                case ToolType.Bomb:
                    return ItemId.Bomb;
                case ToolType.SpiritStepwise:
                case ToolType.Spirit:
                    return ItemId.Spirit;
                case ToolType.Mark:
                    return ItemId.Mark;
                case ToolType.MedallionStepwise:
                case ToolType.Medallion:
                    return ItemId.Medallion;
                case ToolType.DownItem:
                case ToolType.DownItemStepwise:
                    return ItemId.DownItem;
                default:
                    return ItemId.Empty;
            }
        }
        private void ClearDrops()
        {
            _drops.ForEach(d => d.ClearItems());
        }

        /// <summary>
        /// Clearing first matters: AddItem only adds, so without it items from the previous level
        /// would remain. Index i of each ActiveColumns array addresses _drops[i], so those arrays
        /// must not be longer than the Drops list.
        /// </summary>
        void OnLevelChanged()
        {
            ClearDrops();
            DropsModel drops = LevelManager.Level.Drops;
            for (var i = 0; i < drops.DownItemsDrop.ActiveColumns.Length; i++)
            {
                if (drops.DownItemsDrop.ActiveColumns[i])
                    _drops[i].AddItem(ItemId.DownItem);
            }
            for (var i = 0; i < drops.MedallionsDrop.ActiveColumns.Length; i++)
            {
                if (drops.MedallionsDrop.ActiveColumns[i])
                    _drops[i].AddItem(ItemId.Medallion);
            }
            for (var i = 0; i < drops.SpiritsDrop.ActiveColumns.Length; i++)
            {
                if (drops.SpiritsDrop.ActiveColumns[i])
                    _drops[i].AddItem(ItemId.Spirit);
            }
            for (var i = 0; i < drops.BombsDrop.ActiveColumns.Length; i++)
            {
                if (drops.BombsDrop.ActiveColumns[i])
                    _drops[i].AddItem(ItemId.Bomb);
            }
            for (var i = 0; i < drops.MarksDrop.ActiveColumns.Length; i++)
            {
                if (drops.MarksDrop.ActiveColumns[i])
                    _drops[i].AddItem(ItemId.Mark);
            }
            for (var i = 0; i < drops.RunesDrop.ActiveColumns.Length; i++)
            {
                if (drops.RunesDrop.ActiveColumns[i])
                    _drops[i].AddItem(ItemId.Rune);
            }

            // Runs here as well as on field updates, so the column count of the newly loaded level
            // is applied.
            UpdateColumnsActivity();
        }
        private void OnFieldUpdated()
        {
            UpdateColumnsActivity();
        }

        private void UpdateColumnsActivity()
        {
            for (var i = 0; i < _drops.Count; i++)
            {
                _drops[i].gameObject.SetActive(i < LevelManager.Level.ColumnsCount);
            }

            // The offset is half the width of the missing columns at 0.7 per column. For example,
            // 7 columns give 0.7 × 2 / 2 = 0.7, putting x at -279.3.
            transform.SetLocalX(DEFAULT_POSITION.x + 0.7f * (9 - LevelManager.Level.ColumnsCount) / 2f);
        }
    }
}
