/*
 * Signal fired by the match-3 coins panel after it has been hidden.
 */
using Zenject;

namespace Scenes.Modules.TopPanels.CoinsPanels.Signals
{
	public class CoinsPanelHasBeenHided : Signal<CoinsPanelHasBeenHided>
	{
	}
}
