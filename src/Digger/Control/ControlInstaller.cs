/*
 * Binds click handling: ClicksHandler is bound under all its interfaces, including IInitializable
 * and IDisposable. The control state observer and the cell click signal with its trigger are bound
 * as well.
 */
using Digger.Control.Signals;
using UnityEngine.Serialization;
using Zenject;
using Zenject.Commands;

namespace Digger.Control
{
	public class ControlInstaller: MonoInstaller
	{
		public override void InstallBindings()
		{
			Container.BindAllInterfacesToSingle<ClicksHandler>();
			Container.Bind<ControlStateObserver>().ToSingle();
			Container.BindSignal<CellClickedSignal>();
			Container.BindTrigger<CellClickedSignal.Trigger>();
		}
	}
}
