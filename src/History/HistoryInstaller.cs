/*
 * Registers the history controller under all its interfaces, one shared HistoryModel, and
 * CreateActionSignal with its trigger in the Zenject container.
 */
using UnityEngine;
using Zenject;
using History.Signals;
using Zenject.Commands;

namespace History
{
	public class HistoryInstaller:MonoInstaller
	{
		public HistoryInstaller():base()
		{

		}

		public override void InstallBindings()
		{
			Container.BindAllInterfacesToSingle<HistoryController>();
			Container.Bind<HistoryModel>().ToSingle();
			Container.BindSignal<CreateActionSignal>();
			Container.BindTrigger<CreateActionSignal.Trigger>();
		}
	}
}
