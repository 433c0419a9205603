/*
 * Hides the terra-incognita cover on ground cells around the stone eater, using a depth-first
 * flood fill that starts at the eater's cell. Every cell the fill reaches is collected, and then
 * each one is told to hide its cover, with or without animation. The fill moves on to the four
 * side-by-side neighbours of a cell only when that cell reports it is ready to be visible. A cell
 * that is not ready is still revealed, but the spread stops there. _visitMap marks the cells
 * reached during one pass and is cleared at the end of every pass.
 */
using System.Collections.Generic;

namespace Digger
{
    public class TerraIncognita : System.IDisposable
    {
        private const int COLUMNS_COUNT = 7;
        private const int ROWS_COUNT = 101;

        private readonly GroundView _groundView;
        private readonly GroundModel _groundModel;
        /// <summary>
        /// Indexed [column, row]. The constants that size it must match the ground model's cell
        /// grid, because neighbours are read from _groundModel.Cells within the same bounds.
        /// </summary>
        private bool[,] _visitMap = new bool[COLUMNS_COUNT, ROWS_COUNT];

        public TerraIncognita(GroundView groundView, GroundModel groundModel)
        {
            _groundView = groundView;
            _groundModel = groundModel;
        }

        public void Initialize()
        {
            // Registers the handler type in the shared event subscriptions; Dispose removes the
            // same type.
            EventSubscriptions.Add<EventHandlers.UpdateTerraIncognita>();
            // The first reveal runs without animation, so cells that are already in range start
            // uncovered.
            UpdateCellsVisibility(false);
        }

        public void Dispose()
        {
            EventSubscriptions.Remove<EventHandlers.UpdateTerraIncognita>();
        }

        public void UpdateCellsVisibility(bool withAnimation = true)
        {
            var stoneEater = _groundModel.StoneEater;
            var stoneEaterCoords = stoneEater.Coords;
            var visitedCoords = new List<CellCoords>();

            // Fills visitedCoords in the order the depth-first walk reaches the cells.
            CheckAdjacentCoords(stoneEaterCoords, visitedCoords);

            var visibleCoordsCount = visitedCoords.Count;
            for (int i = 0; i < visibleCoordsCount; ++i)
            {
                _groundModel.GetCell(visitedCoords[i]).HideTerraIncognita(withAnimation);
            }

            // Cleared after the reveal so that the next call starts with no cell marked as
            // visited.
            for (int column = 0; column < COLUMNS_COUNT; ++column)
            {
                for (int row = 0; row < ROWS_COUNT; ++row)
                {
                    _visitMap[column, row] = false;
                }
            }
        }

        private void CheckAdjacentCoords(CellCoords coords, List<CellCoords> visitedCoords)
        {
            const int canSeeTrashRange = 8;
            var isVisited = _visitMap[coords.Column, coords.Row];
            // A cell is in range only if its row is greater than the eater's row minus 8. With the
            // eater at row 20, rows 13 and above pass and row 12 stops the fill. There is no limit
            // in the other row direction or sideways.
            var canSeeTrash = coords.Row > _groundModel.StoneEater.Coords.Row - canSeeTrashRange;

            if (!canSeeTrash || isVisited)
            {
                return;
            }

            visitedCoords.Add(coords);
            // Marked before recursing, so a neighbour that leads back here returns at once instead
            // of looping.
            _visitMap[coords.Column, coords.Row] = true;

            var adjacentCoords = new List<CellCoords>();
            
            // The bounds checks keep neighbours inside the grid, so edge cells have two or three
            // neighbours instead of four.
            if (coords.Row > 0)
            {
                adjacentCoords.Add(_groundModel.Cells[coords.Column, coords.Row - 1].Coords);
            }

            if (coords.Row < ROWS_COUNT - 1)
            {
                adjacentCoords.Add(_groundModel.Cells[coords.Column, coords.Row + 1].Coords);
            }

            if (coords.Column > 0)
            {
                adjacentCoords.Add(_groundModel.Cells[coords.Column - 1, coords.Row].Coords);
            }

            if (coords.Column < COLUMNS_COUNT - 1)
            {
                adjacentCoords.Add(_groundModel.Cells[coords.Column + 1, coords.Row].Coords);
            }

            // Neighbours are gathered for every cell reached, but they are followed only from
            // cells that are ready to be visible.
            if (_groundModel.Cells[coords.Column, coords.Row].IsReadyToBeVisible())
            {
                var length = adjacentCoords.Count;
                for (int i = 0; i < length; ++i)
                {
                    CheckAdjacentCoords(adjacentCoords[i], visitedCoords);
                }
            }
        }
    }
}
