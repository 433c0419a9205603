/*
 * Shows or hides the coins and lives top panels as windows appear and disappear. A shown window
 * applies its own coins and lives flags, and any hidden window hides both panels. Outside the Game
 * scene nothing changes. Optional controllers that were not injected are skipped.
 */
using Events.WindowsEvents;
using UnityEngine;
using Zenject;
using Bonuses;
using Scenes;

namespace EventHandlers.WindowsEventHandlers
{
    public class CheckTopPanels :
		IEventHandler<WindowShowed>,
		IEventHandler<WindowHidden>
	{
		private readonly CoinsController _coinsController;
		private readonly LivesController _livesController;
		private readonly IScenesController _scenesController;
		private readonly IBonusesController _bonusesController;

		/// <summary>
		/// The coins, lives and bonuses controllers are optional injections and may be null; the
		/// scenes controller is required.
		/// </summary>
		public CheckTopPanels([InjectOptional] CoinsController coinsController, [InjectOptional] LivesController livesController,
			[InjectOptional] IBonusesController bonusesController, IScenesController scenesController)
		{
			_coinsController = coinsController;
			_livesController = livesController;
            _scenesController = scenesController;
			_bonusesController = bonusesController;
        }

        public void Handle(WindowShowed eventMessage)
		{
			SwitchPanels(eventMessage.Window.IsShowCoinsPanelInGame, eventMessage.Window.IsShowLivesPanelInGame);
		}

		public void Handle(WindowHidden eventMessage)
		{
            SwitchPanels(false, false);
        }

		private void SwitchPanels(bool isCoins, bool isLives)
		{
			if (_scenesController.CurrentScene != SceneId.Game)
			{
				return;
			}

			if (_coinsController != null)
			{
				// While an in-game bonus is selected, a request to hide coins returns from the
				// whole method, so neither panel changes.
				if (_bonusesController.ControllerType == BonusControllerType.Ingame &&
				    _bonusesController.IsBonusSelected)
				{
					if (!isCoins)
					{
						return;
					}
				}
				_coinsController.Show(isCoins, true);
			}

			if (_livesController != null)
			{
				_livesController.Show(isLives,true);
			}
        }
    }
}
