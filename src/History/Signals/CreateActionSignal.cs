/*
 * Zenject signal carrying an ActionType and a string, with its trigger.
 */
using UnityEngine;
using Zenject.Commands;

namespace History.Signals
{
	public class CreateActionSignal:Signal<ActionType,string>
	{
		public class Trigger:Zenject.Commands.Signal<ActionType,string>.TriggerBase
		{
		}
	}
}
