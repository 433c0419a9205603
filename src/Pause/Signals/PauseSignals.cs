/*
 * Declares three Zenject signals without payload, for application pause, unpause and data updates,
 * each with a nested Trigger to fire it.
 */
using Zenject.Commands;

namespace Pause.Signals
{
	public class OnApplicationPausedSignal : Zenject.Commands.Signal
	{
		public class Trigger: TriggerBase{}
	}
}
namespace Pause.Signals
{
	public class OnDataUpdatedAfterSignal : Zenject.Commands.Signal
	{public class Trigger: TriggerBase{}}
}
namespace Pause.Signals
{
	public class OnApplicationUnpausedSignal : Zenject.Commands.Signal
	{public class Trigger: TriggerBase{}
	}
}
