/*
 * Reacts to a tap on a metaworld map level by either starting the game directly or opening a
 * window. In the first metaworld, tapping the currently opened level publishes GameStartRequired
 * straight away, and tapping any other level opens the LevelStart window. In later metaworlds
 * every tap opens a window: the locked window while the metaworld is locked, otherwise the V2
 * level start window.
 */
using Mitaro.TreasureHunters.Metaworld.Events;
using Mitaro.TreasureHunters.Utils;
using Mitaro.TreasureHunters.Windows.LevelStart;

namespace Mitaro.TreasureHunters.Metaworld.EventHandlers
{
    using UnityEngine;
    using GameStart.Events;
    using Scenes;
    using Windows;
    using Game;

    public class HandleLevelClick : IEventHandler<LevelClicked>
    {
        private readonly IWindowsController _windowsController;
        private readonly IScenesController _scenesController;
        private readonly IMetaworldController _metaworldController;

        public HandleLevelClick(IWindowsController windowsController, IScenesController scenesController, 
            IMetaworldController metaworldController)
        {
            _windowsController = windowsController;
            _scenesController = scenesController;
            _metaworldController = metaworldController;
        }

        public void Handle(LevelClicked eventMessage)
        {
            // Taps are ignored while any window is open, so this handler never opens a window over
            // another one.
            if (_windowsController.IsAnyWindowOpened())
            {
                return;
            }

            var openedLevelData = UserDataHolder.GetMetaworldOpenedLevel(_metaworldController.GetLevelTypeForCurrentMetaworld());
            // The tapped level is compared with the saved opened level for the current metaworld's
            // level type. For example, with OpenedLevel 3, a tap on level 3 counts as current and
            // starts the game, while a tap on level 1 opens the start window.
            var isCurrent = openedLevelData.OpenedLevel == eventMessage.Level;
            
            if (_metaworldController.GetCurrentMetaworldType() == MetaworldType.First)
            {
                if (isCurrent)
                {
                    EventPublisher.Publish(new GameStartRequired(
                        new GameParams(0, eventMessage.Level, _metaworldController.GetLevelTypeForCurrentMetaworld(),
                            LevelStartCallType.FromMap)));
                }
                else
                {
                    _windowsController.OpenWindow(WindowType.LevelStart, 
                        new LevelStartWindowParams(0, eventMessage.Level, _metaworldController.GetLevelTypeForCurrentMetaworld()));
                }
            }
            else
            {
                if (_metaworldController.IsMetaworldLocked())
                {
                    _windowsController.OpenWindow(WindowType.MetaworldV2Locked, null);
                }
                else
                {
                    _windowsController.OpenWindow(WindowType.LevelStartMetaworldV2, 
                        new LevelStartWindowParams(0, eventMessage.Level, _metaworldController.GetLevelTypeForCurrentMetaworld()));
                }
            }
        }
    }
}
