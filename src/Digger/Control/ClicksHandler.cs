/*
 * Turns cell clicks into stone eater actions while subscribed, from Initialize to Dispose. Clicks
 * are ignored while control is unavailable or when they land on the eater's own cell. An empty
 * cell is walked to. An occupied adjacent cell is interacted with. For an occupied distant cell,
 * the eater first walks to the closest reachable free neighbour and then interacts. After an
 * interaction, a drop may run. UserMadeMove is published only when a move counted, and
 * UserInteractingFinished is published every time.
 */
using System;
using System.Collections.Generic;
using Digger.Control.Events;
using Digger.Control.Signals;
using Digger.Events;
using Digger.Fall;
using Digger.PathFinding;
using Zenject;

namespace Digger.Control
{
	public class ClicksHandler: IInitializable, IDisposable
	{
		private readonly CellClickedSignal _cellClickedSignal;
		private readonly ControlStateObserver _controlStateObserver;
		private readonly PathFinder _pathFinder;
		private readonly GroundModel _groundModel;
		private readonly FallController _fallController;

		public ClicksHandler(
			CellClickedSignal cellClickedSignal,
			ControlStateObserver controlStateObserver,
			PathFinder pathFinder,
			GroundModel groundModel,
			FallController fallController)
		{
			_controlStateObserver = controlStateObserver;
			_pathFinder = pathFinder;
			_groundModel = groundModel;
			_fallController = fallController;
			_cellClickedSignal = cellClickedSignal;
		}

		public void Initialize()
		{
			_cellClickedSignal.Event += OnCellClicked;
		}

		public void Dispose()
		{
			_cellClickedSignal.Event -= OnCellClicked;
		}

		private void OnCellClicked(CellModel cell)
		{
			if (!_controlStateObserver.IsControlAvailable)
			{
				return;
			}

			if (cell.Coords == _groundModel.StoneEater.Coords)
			{
				return;
			}

			// Empty cell: path straight to it. An empty path means the cell is unreachable, and
			// the click does nothing.
			if (cell.Objects.Count == 0)
			{
				var path = _pathFinder.FindPath(new SearchParameters(_groundModel.StoneEater.Coords, cell.Coords));
				if (path.Count > 0)
				{
					_groundModel.StoneEater.Move(path);
				}
			}
			else if (_groundModel.StoneEater.Coords.IsAdjacentCoords(cell.Coords))
			{
				// An adjacent interaction is skipped while the eater is still walking.
				if (!_groundModel.StoneEater.IsMoving)
				{
					_groundModel.StoneEater.Interact(cell, OnInteractFinished);
				}
			}
			else
			{
				// Occupied distant cell: among its empty, visible neighbours, keep the shortest
				// path found. On a tie, the neighbour that comes earlier in GetAdjacentCoords
				// order wins.
				var adjacentCoords = cell.Coords.GetAdjacentCoords();
				var path = new List<CellCoords>();
				foreach (var coordsItem in adjacentCoords)
				{
					var cellItem = _groundModel.GetCell(coordsItem);
					if (cellItem.Objects.Count > 0 || !cellItem.IsVisible)
					{
						continue;
					}

					var pathTmp = _pathFinder.FindPath(new SearchParameters(_groundModel.StoneEater.Coords, coordsItem));
					if (pathTmp.Count > 0)
					{
						if (path.Count == 0 || pathTmp.Count < path.Count)
						{
							path = pathTmp;
						}
					}
				}

				// If no neighbour can be reached, the click is dropped. Otherwise the interaction
				// runs once the walk ends.
				if (path.Count > 0)
				{
					_groundModel.StoneEater.Move(path, () =>
					{
						_groundModel.StoneEater.Interact(cell, OnInteractFinished);
					});
				}
			}
		}

		/// <summary>
		/// FallController.DropItems runs only when something was interacted with. In that case
		/// OnDropFinished waits for the fall; otherwise it runs immediately.
		/// </summary>
		private void OnInteractFinished(bool isInteracted, bool madeMove)
		{
			if (isInteracted)
			{
				_fallController.DropItems(() => OnDropFinished(madeMove));
			}
			else
			{
				OnDropFinished(madeMove);
			}
		}

		private void OnDropFinished(bool madeMove)
		{
			if (madeMove)
			{
				EventPublisher.Publish(new UserMadeMove());
			}
			EventPublisher.Publish(new UserInteractingFinished());
		}
	}
}
