/*
 * Keeps the coins and lives top panels in step with windows. When a window is shown, its
 * TopPanelsSwitcher decides which panels appear; a window without a switcher, or any hidden
 * window, hides both panels. The panel and bonus controllers are optional injections, so a scene
 * without a given panel skips it.
 */
using System;
using Mitaro.TreasureHunters.Game.Bonuses;
using Mitaro.TreasureHunters.Scenes;
using Mitaro.TreasureHunters.TopPanels.Coins;
using Mitaro.TreasureHunters.TopPanels.Lives;
using Mitaro.TreasureHunters.Windows.Events;
using Zenject;

namespace Mitaro.TreasureHunters.Windows.EventHandlers
{
  public class CheckTopPanels : IEventHandler<WindowShowed>, IEventHandler<WindowHidden>
  {
    private readonly CoinsPanelController _coinsController;
    private readonly LivesPanelController _livesController;
    private readonly IScenesController _scenesController;
    private readonly IGameBonusesController _gameBonusesController;
    private readonly SceneParamsRepository _sceneParamsRepository;

    public CheckTopPanels([InjectOptional] CoinsPanelController coinsController, [InjectOptional] LivesPanelController livesController, [InjectOptional] IGameBonusesController bonusesController, IScenesController scenesController, SceneParamsRepository sceneParamsRepository)
    {
      _coinsController = coinsController;
      _livesController = livesController;
      _scenesController = scenesController;
      _gameBonusesController = bonusesController;
      _sceneParamsRepository = sceneParamsRepository;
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

    private void SwitchPanels(Boolean isCoins, Boolean isLives)
    {
      if (_coinsController != null)
      {
        // In the game scene, with a soft-lock bonus controller and a bonus selected, a request to
        // hide the coins panel makes the method return. Neither panel changes in that case, but a
        // request to show coins still goes through.
        if (_scenesController.CurrentScene == SceneId.Game && _gameBonusesController != null && _gameBonusesController.ControllerType == GameBonusControllerType.SoftLock && _gameBonusesController.IsBonusSelected && !isCoins)
        {
          return;
        }
        _coinsController.Show(isCoins, true);
      }
      if (_livesController != null)
      {
        // Lives are left untouched during a metaworld level in the game scene, whether the request
        // is to show or to hide.
        if (_scenesController.CurrentScene == SceneId.Game && _sceneParamsRepository.GetParams<Game.GameParams>(SceneId.Game).LevelType.IsAnyMetaworld())
        {
          return;
        }
        _livesController.Show(isLives, true);
      }
    }
  }
}
