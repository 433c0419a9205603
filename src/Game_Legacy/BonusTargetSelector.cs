/*
 * Highlights the cells a chosen bonus would affect. SetBonusType picks the shape, and Select
 * gathers the cells for that shape and places a pooled Backlight over each cell's item.
 * SelectCentralItem does the same starting from a non-hole cell near the field's middle.
 * Backlights are taken from the pool on demand and kept in a list for reuse by later selections.
 * TurnOff hides them all and clears the active flag.
 */
using System.Collections.Generic;
using System.Linq;
using Game_Legacy.GameField;
using Scenes.Match3.Bonuses;
using Utils.Extensions;
using Zenject;

namespace Game_Legacy
{
    public class BonusTargetSelector : IBonusTargetSelector
    {
        [Inject]
        private readonly IField _field;
        
        [Inject]
        private readonly BacklightPool _backlightPool;
        
        private BonusId _bonusId;
        private bool _isActive;
        private Cell _currentItem;
        
        private List<Backlight> _currentBacklights = new List<Backlight>();

        public void SetBonusType(BonusId bonusId)
        {
            _bonusId = bonusId;
        }

        public void SelectCentralItem()
        {
            var centralItem = GetCentralItem();
            Select(centralItem);
        }

        public void Select(Cell centralItem)
        {
            _currentItem = centralItem;
            
            var cells = new List<Cell>();

            switch (_bonusId)
            {
                case BonusId.Rhombus:
                    cells = _field.GetRhombus(centralItem.Coords);
                    break;
                case BonusId.CrossLines:
                    cells = _field.GetVerticalLine(centralItem.Coords);
                    // The central cell lies on both lines, so it is collected twice; the Distinct
                    // call below removes the duplicate.
                    cells.AddRange(_field.GetHorizontalLine(centralItem.Coords));
                    break;
            }

            cells = cells.Distinct().ToList();
            var i = 0;
            
            for (int j = 0; j < cells.Count; j++)
            {
                // The list only grows when a selection has more cells than any earlier one;
                // existing instances are reused rather than returned to the pool.
                if (j >= _currentBacklights.Count)
                {
                    _currentBacklights.Add(_backlightPool.GetInstance());
                }

                var item = cells[j].Item;
                // A cell without an item gets no position or Show call from this selection.
                if (item == null)
                {
                    continue;
                }
                
                _currentBacklights[j].transform.position = item.transform.position.AddZ(-100);
                // Passing j and the cell count gives each backlight a different starting
                // brightness, so the highlight runs as a gradient across the shape.
                _currentBacklights[j].Show(true, j, cells.Count);
                i = j;
            }

            // i holds the last index shown, so hiding starts just after it. Example: 5 cells with
            // items and 8 backlights left from an earlier selection hides indices 5 to 7.
            i++;
            for (; i < _currentBacklights.Count; i++)
            {
                _currentBacklights[i].Show(false);   
            }

            _isActive = true;
        }

        public void TurnOff()
        {
            foreach (var backlight in _currentBacklights)
            {
                backlight.Show(false);
            }

            _isActive = false;
        }
        
        public bool IsActive() => _isActive;

        public Cell GetCurrentItem() => _currentItem;

        private Cell GetCentralItem()
        {
            Cell item;
            // Starts at cell (4,4), then scans squares of radius 1 to 3 around it, covering x and
            // y from 1 to 7.
            var xCentral = 4;
            var yCentral = 4;

            item = _field.GetCell(xCentral, yCentral);
            if (IsValidItem(item))
            {
                return item;
            }

            // Each radius rescans its whole square, inner cells included, in order of x then y. So
            // at radius 1 the first candidate is (3,3). Null is returned when every scanned cell
            // is a hole.
            for (int radius = 1; radius < 4; radius++)
            {
                for (int x = xCentral - radius; x <= xCentral + radius; x++)
                {
                    for (int y = yCentral - radius; y <= yCentral + radius; y++)
                    {
                        item = _field.GetCell(x, y);
                        if (IsValidItem(item))
                        {
                            return item;
                        }
                    }
                }
            }

            return null;
        }

        private bool IsValidItem(Cell cell)
        {
            // A cell is usable as a centre when it is not any kind of hole.
            return !cell.IsAnyHole();
        }
    }
}
