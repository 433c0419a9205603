/*
 * When the metaworld map finishes initializing, this handler pre-creates inactive windows that the
 * map may open later. It creates the tutorial window if the tutorial is not completed, the win
 * window once level 5 of LevelType.Metaworld is passed, and exactly one level-start window.
 */
using Mitaro.TreasureHunters.Metaworld.Events;
using Mitaro.TreasureHunters.Windows;

namespace Mitaro.TreasureHunters.Metaworld.EventHandlers
{
    public class CreateInactiveWindowsWhenMetaworldInitialized : IEventHandler<MetaworldInitialized>
    {
        private readonly IMetaworldController _metaworldController;
        
        private readonly IWindowsController _windowsController;
        
        public CreateInactiveWindowsWhenMetaworldInitialized(IMetaworldController metaworldController, IWindowsController windowsController)
        {
            _metaworldController = metaworldController;
            
            _windowsController = windowsController;
        }
        
        public void Handle(MetaworldInitialized eventMessage)
        {
            if (!_metaworldController.MetaworldTutorialWindowCompleted)
            {
                _windowsController.CreateInactiveWindow(WindowType.MetaworldTutorial);
            }

            if (UserDataHolder.IsLevelPassed(0, 5, LevelType.Metaworld))
            {
                _windowsController.CreateInactiveWindow(WindowType.MetaworldWin);
            }

            // The first metaworld uses the plain LevelStart window. Other metaworlds use the V2
            // start window, or the locked window while locked. These match the windows that
            // HandleLevelClick opens for the same cases.
            if (_metaworldController.GetCurrentMetaworldType() == MetaworldType.First)
            {
                _windowsController.CreateInactiveWindow(WindowType.LevelStart);
            }
            else
            {
                if (!_metaworldController.IsMetaworldLocked())
                {
                    _windowsController.CreateInactiveWindow(WindowType.LevelStartMetaworldV2);
                }
                else
                {
                    _windowsController.CreateInactiveWindow(WindowType.MetaworldV2Locked);
                }
            }
        }
    }
}
