/*
 * Runs the stone eater step. When NeedToShowNextTask has been set from outside, the next Execute
 * asks the controller to show the next target and clears the flag; otherwise it completes at once.
 */
using System;
using System.Collections;
using Game.Mechanics;

namespace Game.Mechanics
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
        /// Execute consumes this flag, so each time it is set, only one target is shown.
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

        public override IEnumerator Execute(Action onFieldChanged)
        {
            if (NeedToShowNextTask == false)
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
