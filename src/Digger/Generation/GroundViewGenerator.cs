/*
 * Keeps pooled cell views only for a window of rows around the deepest row the stone eater has
 * reached. Both the moved and the fallen signals feed OnStoneEaterChangedCoords. When the new row
 * is deeper than before, it first releases views more than ROWS_TOP rows above that row, then
 * creates views up to ROWS_BOTTOM rows below it. _lastReleasedRow and _lastCreatedRow are
 * exclusive bounds that only grow, so each row's views are created and released at most once.
 */
using System;
using System.Linq;
using Digger.Generation.EventHandlers;
using Digger.Generation.EventHandlers.Extensions;
using Zenject;
using UnityEngine;
using Digger.Signals;

namespace Digger.Generation
{
    public class GroundViewGenerator : IInitializable, IDisposable
    {
        public const int ROWS_TOP = 15;
        private const int ROWS_BOTTOM = 25;
        private readonly CellsPool _cellsPool;
        private readonly GroundView _groundView;
        private readonly GroundGeneratorView _view;
        private readonly GroundModel _groundModel;        
        private readonly StoneEaterMovedSignal _stoneEaterMovedSignal;
        private readonly StoneEaterFalledSignal _stoneEaterFalledSignal;
        /// <summary>
        /// Deepest row seen so far; because it starts at 0, a first Generate() builds rows 0 to 24.
        /// </summary>
        private int _lastStoneEaterRow;
        private int _lastCreatedRow;
        private int _lastReleasedRow;

        public GroundViewGenerator(
            CellsPool cellsPool, 
            GroundView ground,
            GroundGeneratorView view,
            GroundModel groundModel,
            StoneEaterMovedSignal stoneEaterMovedSignal,
            StoneEaterFalledSignal stoneEaterFalledSignal)
        {            
            _cellsPool = cellsPool;
            _groundView = ground;
            _view = view;
            _groundModel = groundModel;
            _stoneEaterFalledSignal = stoneEaterFalledSignal;                            
            _stoneEaterMovedSignal = stoneEaterMovedSignal;
        }

        public void Initialize()
        {
            _stoneEaterMovedSignal.Event += OnStoneEaterChangedCoords;
            _stoneEaterFalledSignal.Event += OnStoneEaterChangedCoords;
            EventSubscriptions.Add<CreateRows>();
        }

        public void Dispose()
        {
            _stoneEaterMovedSignal.Event -= OnStoneEaterChangedCoords;
            _stoneEaterFalledSignal.Event -= OnStoneEaterChangedCoords;
            EventSubscriptions.Remove<CreateRows>();
        }

        public void Generate()
        {
            Generate(_lastStoneEaterRow + ROWS_BOTTOM);
        }

        /// <summary>
        /// Builds views in every column for rows from _lastCreatedRow up to min(toRow, 101),
        /// exclusive. Example: an eater at row 10 gives toRow 35, so rows up to 34 exist
        /// afterwards. A toRow that is not past _lastCreatedRow builds nothing.
        /// </summary>
        public void Generate(int toRow)
        {
            var to = Mathf.Min(toRow, 101);

            for (int i = 0; i < _groundModel.Cells.GetLength(0); i++)
            {
                for (int j = _lastCreatedRow; j < to; j++)
                {
                    _groundView.Cells[i, j] = _cellsPool.GetInstance(new CellCoords(i, j), _view.CellsParent);
                    _groundView.Cells[i, j].Initialize(_groundModel.Cells[i, j]);                    
                    // The back-reference lets CellModel.HideTerraIncognita reach this view.
                    _groundModel.Cells[i, j].SetView(_groundView.Cells[i, j]);                    
                }
            }

            _lastCreatedRow = Mathf.Max(_lastCreatedRow, to);
        }

        public void Release()
        {
            // Example: an eater at row 20 gives to = 5, so rows 0 to 4 end up released.
            var to = Mathf.Max(0, _lastStoneEaterRow - ROWS_TOP);

            for (int i = 0; i < _groundModel.Cells.GetLength(0); i++)
            {
                for (int j = _lastReleasedRow; j < to; j++)
                {
                    // Object views are reset before the cell view goes back to the pool, and the
                    // model's view is cleared afterwards, so no model keeps a reference to a
                    // pooled view.
                    foreach (var kvp in _groundModel.Cells[i, j].Objects)
                    {
                        kvp.Value.ResetView();                        
                    }
                    _groundView.Cells[i, j].ReleaseObjects();
                    _cellsPool.ReleaseInstance(_groundView.Cells[i, j]);
                    _groundView.Cells[i, j] = null;
                    _groundModel.Cells[i, j].ResetView();
                }
            }

            _lastReleasedRow = to;

        }

        private void OnStoneEaterChangedCoords(CellCoords coords)
        {
            if (coords.Row > _lastStoneEaterRow)
            {
                _lastStoneEaterRow = coords.Row;
                            
                Release();
                Generate();
            }
        }
    }
}
