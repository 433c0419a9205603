/*
 * Signal fired by the match-3 coins panel after it has been shown.
 */
using Zenject;

namespace Scenes.Modules.TopPanels.CoinsPanels.Signals
{
	public class CoinsPanelHasBeenShown : Signal<CoinsPanelHasBeenShown>
	{
	}
}
