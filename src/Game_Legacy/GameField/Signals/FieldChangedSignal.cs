/*
 * Declares a Zenject signal type whose subscribers receive no arguments.
 */
using Zenject;

namespace Game_Legacy.GameField.Signals
{
	public class FieldChangedSignal : Signal<FieldChangedSignal>
	{
	}
}
