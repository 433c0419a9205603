/*
 * After each finished user interaction, checks whether the game must end because no moves remain
 * and nothing worth reaching is left. Candidate cells are gathered from rows around the world
 * mover's target and around the stone eater. The stone eater must have a path to at least one of
 * them. If no path exists, the game is marked ended at once and the stone eater's end animation
 * plays. When that animation completes, the callback stores a new best score, opens the discount
 * offer window and publishes GameEnded.
 */
using System;
using System.Collections.Generic;
using Digger.Score;
using Digger.Control.Events;
using Windows;

namespace Digger.EventHandlers
{
    public class HandleMovesEnding : IEventHandler<UserInteractingFinished>
    {
        private readonly ScoreController _scoreController;
        private readonly IWindowsController _windowsController;
        private readonly DiggerProgressController _diggerProgressController;
        private readonly GroundModel _groundModel;
        private readonly PathFinding.PathFinder _pathFinder;
        private readonly Moves.MovesController _movesController;
        private readonly WorldMover _worldMover;
        private readonly GameController _gameController;

        public HandleMovesEnding(ScoreController scoreController, IWindowsController windowsController, DiggerProgressController diggerProgressController, GroundModel groundModel, PathFinding.PathFinder pathFinder, Moves.MovesController movesController, WorldMover worldMover, GameController gameController)
        {
            _scoreController = scoreController;
            _windowsController = windowsController;
            _diggerProgressController = diggerProgressController;
            _groundModel = groundModel;
            _pathFinder = pathFinder;
            _movesController = movesController;
            _worldMover = worldMover;
            _gameController = gameController;
        }

        public void Handle(UserInteractingFinished eventMessage)
        {
            // The check runs only when the move counter is exactly zero. While moves remain, the
            // game never ends here.
            if (_movesController.Moves == 0)
            {
                Handle();
            }
        }

        private void Handle()
        {
            var stoneEater = _groundModel.StoneEater;
            var freeCellsWithTreasuresOrBoosters = new List<CellModel>();
            // The first window runs from three rows above the target row to four below it, because
            // the upper bound is exclusive. For example, target row 50 scans rows 47 to 54.
            var min = _worldMover.TargetCoords.Row - 3;
            for (var i = min; i < _worldMover.TargetCoords.Row + 5; i++)
            {
                // Skips rows outside 0..100.
                if (i >= 101 || i < 0)
                {
                    continue;
                }
                // The grid is indexed as [column, row], and the seven columns 0 to 6 are scanned.
                for (var j = 0; j < 7; j++)
                {
                    CheckCellAndAddToList(_groundModel.Cells[j, i], freeCellsWithTreasuresOrBoosters);
                }
            }
            // The second window covers the stone eater's own row and the rows directly above and
            // below it, so row 20 gives rows 19 to 21. Cells already found by the first window are
            // not added twice.
            for (var i = stoneEater.Coords.Row - 1; i < stoneEater.Coords.Row + 2; i++)
            {
                if (i >= 101 || i < 0)
                {
                    continue;
                }
                for (var j = 0; j < 7; j++)
                {
                    CheckCellAndAddToList(_groundModel.Cells[j, i], freeCellsWithTreasuresOrBoosters);
                }
            }
            var hasWayToSomethingBest = false;
            
            // Paths are searched with the OnlyBlocks feature. The loop stops at the first
            // non-empty path, and an empty path counts as unreachable.
            for (var i = 0; i < freeCellsWithTreasuresOrBoosters.Count; i++)
            {
                var path =  _pathFinder.FindPath(new PathFinding.SearchParameters(stoneEater.Coords, freeCellsWithTreasuresOrBoosters[i].Coords, PathFinding.SearchFeature.OnlyBlocks));
                if (path.Count > 0)
                {
                    hasWayToSomethingBest = true;                   
                    break;
                }
            }
            // This branch also runs when no candidate cell was found at all, because an empty list
            // leaves the flag false.
            if (!hasWayToSomethingBest)
            {
                // The best score is overwritten only when the current score is strictly higher.
                Action onComplete = () =>
                {
                    if (_scoreController.Score > _diggerProgressController.MaxScore)
                    {
                        _diggerProgressController.SaveMaxScore(_scoreController.Score);
                    }
                    _windowsController.OpenWindow(WindowType.IndependenceDayOfferDiscount, null);
                    EventPublisher.Publish(new Events.GameEnded());
                };
                stoneEater.GetView<StoneEaterView>().PlayEndAnimation (onComplete);
                // IsEnded becomes true at once, before the animation and its callback have run.
                _gameController.IsEnded = true;
            }
        }

        /// <summary>
        /// Adds a cell only if it is visible, holds no Block, and holds a Treasure or a FirstAidKit
        /// booster. Other booster types are ignored. The Contains check keeps the overlapping scan
        /// windows from adding a cell twice.
        /// </summary>
        private void CheckCellAndAddToList(CellModel cell, List<CellModel> freeCellsWithTreasuresOrBoosters )
        {
            if (cell.IsVisible)
            { 
                if (!cell.ContainsObject(ObjectType.Block))
                {
                    if ((cell.ContainsObject(ObjectType.Booster) && cell.GetObject<BoosterModel>(ObjectType.Booster).BoosterType == BoosterModel.Type.FirstAidKit) || 
                        (cell.ContainsObject(ObjectType.Treasure)))
                    {
                        if (!freeCellsWithTreasuresOrBoosters.Contains(cell))
                        {
                            freeCellsWithTreasuresOrBoosters.Add(cell);
                        }
                   }
                }
            }        
        }
    }
}
