/*
 * Keeps the coins and lives top panels in step with window events. A shown window supplies a
 * switcher whose flags choose which panels appear, and a window without a switcher hides both. Any
 * hidden window also hides both. SwitchPanels skips any panel whose optional controller was not
 * injected, and leaves panels alone in two game-scene cases.
 */
using Windows.Events;

namespace Windows.EventHandlers
{
    public class CheckTopPanels : IEventHandler<WindowShowed>, IEventHandler<WindowHidden>
    {
        private readonly TopPanels.Coins.CoinsPanelController _coinsController;
        private readonly TopPanels.Lives.LivesPanelController _livesController;
        private readonly Scenes.IScenesController _scenesController;
        private readonly Game.Bonuses.IGameBonusesController _gameBonusesController;
        private readonly Scenes.SceneParamsHolder _sceneParamsHolder;

        /// <summary>
        /// The three optional dependencies may be null when unbound, while the scene controller and
        /// params holder are required.
        /// </summary>
        public CheckTopPanels(
            [Zenject.InjectOptional] TopPanels.Coins.CoinsPanelController coinsController,
            [Zenject.InjectOptional] TopPanels.Lives.LivesPanelController livesController,
            [Zenject.InjectOptional] Game.Bonuses.IGameBonusesController bonusesController,
            Scenes.IScenesController scenesController, Scenes.SceneParamsHolder sceneParamsHolder)
        {
            _coinsController = coinsController;
            _livesController = livesController;
            _scenesController = scenesController;
            _gameBonusesController = bonusesController;
            _sceneParamsHolder = sceneParamsHolder;
        }

        public void Handle(WindowShowed eventMessage)
        {
            var switcher = eventMessage.Window.GetTopPanelsSwitcher();

            if (switcher != null)
            {
                SwitchPanels(switcher.IsShowCoinsPanel, switcher.IsShowLivesPanel);
            }
            else
            {
                SwitchPanels(false, false);
            }
        }

        public void Handle(WindowHidden eventMessage)
        {
            SwitchPanels(false, false);
        }

        private void SwitchPanels(bool isCoins, bool isLives)
        {
            if (_coinsController != null)
            {
                // In a game with a coin-paid (Single) bonus selected, a request to hide coins is ignored and
                // the panel stays as it is.
                if (_scenesController.CurrentScene == Scenes.SceneId.Game
                    && _gameBonusesController != null
                    && _gameBonusesController.ControllerType ==
                    Game.Bonuses.BonusesControllerType.Single && _gameBonusesController.IsBonusSelected && isCoins == false)
                {
                    // Returning here also skips the lives update below for this call, since coins
                    // are handled first.
                    return;
                }

                _coinsController.Show(isCoins, true);
            }

            if (_livesController != null)
            {
                // In the game scene, when the level type is any metaworld type, the lives panel is
                // left unchanged whatever was requested.
                if (_scenesController.CurrentScene == Scenes.SceneId.Game
                    && _sceneParamsHolder.GetParams<Game.GameParams>(Scenes.SceneId.Game).LevelType
                    .IsAnyMetaworld())
                {
                    return;
                }

                _livesController.Show(isLives, true);
            }
        }
    }
}
