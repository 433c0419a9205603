/*
 * Declares a Zenject signal type that carries one BaseItem to its subscribers.
 */
using Game_Legacy;
using Zenject;

namespace Game_Legacy.GameField.Signals
{
	public class TryToCompleteTaskWithoutScoreSignal : Signal<TryToCompleteTaskWithoutScoreSignal, BaseItem>
	{
	}
}
