/*
 * Tells whether clicks may act. Control is available only while the stone eater is not falling,
 * interacting, bombing or in its pepper state, and the game has not ended.
 */
using Zenject;

namespace Digger.Control
{
	public class ControlStateObserver
	{
		private readonly GroundModel _groundModel;
		private readonly GameController _gameController;

		public bool IsControlAvailable
		{
			get
			{
				return !_groundModel.StoneEater.IsFalling &&
					!_groundModel.StoneEater.IsInteracting &&
					!_groundModel.StoneEater.IsBombing &&
					!_gameController.IsEnded &&
					!_groundModel.StoneEater.IsPepper;
			}
		}

		public ControlStateObserver(GroundModel groundModel, GameController gameController)
		{
			_groundModel = groundModel;
			_gameController = gameController;
		}
	}
}
