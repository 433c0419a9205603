/*
 * On its turn, asks the stone-eater controller to show the next target only when
 * NeedToShowNextTask is set, then clears the flag so each setting triggers one showing. Otherwise
 * it completes at once.
 */
using System.Collections;
using Mitaro.TreasureHunters.Game.Field.Events;
using Mitaro.TreasureHunters.Game.Game.Events;

namespace Mitaro.TreasureHunters.Game.Mechanics
{
	public class StoneEaterMechanic : BaseMechanic, IStoneEaterMechanic
	{
		private readonly StoneEaterController _stoneEaterController;

		public StoneEaterMechanic(StoneEaterController stoneEaterController)
		{
			_stoneEaterController = stoneEaterController;
		}

		public override MechanicType MechanicType => MechanicType.StoneEater;
		/// <summary>
		/// Read and reset only by Execute.
		/// </summary>
		public bool NeedToShowNextTask { get; set; }

		public override void Initialize()
		{
			base.Initialize();
		}

		public override void Dispose()
		{
			base.Dispose();
		}

		public override IEnumerator Execute()
		{
			if (!NeedToShowNextTask)
			{
				IsCompleted = true;
				yield break;
			}
			
			_stoneEaterController.ShowNextTarget();
			NeedToShowNextTask = false;
			
			IsCompleted = true;
		}
	}
}
