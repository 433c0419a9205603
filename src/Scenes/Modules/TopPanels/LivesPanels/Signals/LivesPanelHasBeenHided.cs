using Zenject;

// Declared by LivesPanelInstaller, fired by Match3LivesPanel (no file of the project held it), as the coins panel's
// signals are.
namespace Scenes.Modules.TopPanels.LivesPanels.Signals
{
	public class LivesPanelHasBeenHided : Signal<LivesPanelHasBeenHided>
	{
	}
}
