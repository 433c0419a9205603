/*
 * Marks the cells a targeted bonus would hit around a chosen central item by placing pulsing
 * backlights over them. Call SetBonusType before Select, because the type picks the shape: a
 * rhombus, or the union of the item's vertical and horizontal lines. Backlights come from the
 * injected pool on demand and are kept in a list that only grows; spare ones are hidden rather
 * than returned. TurnOff hides them all and clears the active flag, while the last chosen item
 * stays readable through GetCurrentItem.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Mitaro.TreasureHunters.Game.Field;
using Mitaro.TreasureHunters.Bonuses;
using Zenject;

namespace Mitaro.TreasureHunters.Game
{
    public class BonusTargetSelector : IBonusTargetSelector
    {
        [Inject] readonly IFieldModel _fieldModel;
        [Inject] readonly BacklightPool _backlightPool;

        BonusType _bonusType;
        
        bool _isActive;

        BaseItem _currentItem;

        readonly List<Backlight> _currentBacklights = new List<Backlight>();

        public void SetBonusType(BonusType bonusType)
        {
            _bonusType = bonusType;
        }

        public void SelectCentralItem()
        {
            var item = GetCentralItem();
            Select(item);
        }

        public void Select(BaseItem centralItem)
        {
            _currentItem = centralItem;

            var bonusItems = new List<BaseItem>();
            
            // Any other bonus type leaves the list empty, so the selection lights no cells, yet
            // the selector still becomes active.
            switch (_bonusType)
            {
                case BonusType.Rhombus:
                    bonusItems = _fieldModel.GetRhombus(centralItem);
                    break;
                case BonusType.CrossLines:
                    bonusItems = _fieldModel.GetVerticalLine(centralItem);
                    bonusItems.AddRange(_fieldModel.GetHorizontalLine(centralItem));
                    break;
            }
            
            // Both lines contain the central cell, so Distinct drops that duplicate before
            // backlights are counted.
            bonusItems = bonusItems.Distinct().ToList();

            var maxIndex = 0;
            for (int i = 0; i < bonusItems.Count; i++)
            {
                if (i >= _currentBacklights.Count)
                {
                    _currentBacklights.Add(_backlightPool.GetInstance());
                }
                _currentBacklights[i].transform.position = bonusItems[i].transform.position.AddZ( -100f);
                // Passing the slot index and the total lets the pulses of the group start out of
                // step with one another.
                _currentBacklights[i].Show(true, i, bonusItems.Count);
                maxIndex = i;
            }

            // After the loop, maxIndex becomes one past the last filled slot; for example, 5 items
            // give 5, so slots 5 and up are hidden.
            maxIndex++;
            for (int i = maxIndex; i < _currentBacklights.Count; i++)
            {
                _currentBacklights[i].Show(false, 0, 0);
            }
            
            _isActive = true;
        }

        public void TurnOff()
        {
            foreach (var backlight in _currentBacklights)
            {
                backlight.Show(false, 0, 0);
            }
            _isActive = false;
        }

        public bool IsActive() => _isActive;

        public BaseItem GetCurrentItem() => _currentItem;

        /// <summary>
        /// Tries cell (4, 4) first, then scans squares of radius 1 to 3 around it, column by column
        /// from the lowest x. Returns the first valid item it finds, or null.
        /// </summary>
        BaseItem GetCentralItem()
        {
            Cell cell;
            var x = 4;
            var y = 4;
            
            cell = _fieldModel.GetCell(x, y);
            if (IsValidItem(cell))
            {
                return cell.Item;
            }

            for (int i = 1; i < 4; i++)
            {
                for (int j = x - i; j <= x + i; j++)
                {
                    for (int k = y - i; k <= y + i; k++)
                    {
                        cell = _fieldModel.GetCell(j, k);
                        if (IsValidItem(cell))
                        {
                            return cell.Item;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Valid means a cell holds a Targetable item and has no hole of any kind.
        /// </summary>
        bool IsValidItem(Cell cell) => cell.Item != null && !cell.IsAnyHole() && cell.Item.HasProperty(ItemProperty.Targetable);
    }
}
