/*
 * Payload-free Zenject signal that ParrotGeneratorDrawer fires after adding a generator.
 */
using Zenject;

namespace LevelEditor.Drawing
{
	public class CheckFieldChangingSignal : Signal<CheckFieldChangingSignal>
	{
		
	}
}
