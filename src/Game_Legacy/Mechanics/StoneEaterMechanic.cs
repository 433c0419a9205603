/*
 * Runs the stone eater's show-next-target step once each time NeedToShowNextTask has been set,
 * polling every frame until the controller's completion callback fires and then clearing the flag.
 */
using System;
using System.Collections;

namespace Game_Legacy.Mechanics
{
    public class StoneEaterMechanic : BaseMechanic, IStoneEaterMechanic
    {
        private readonly StoneEaterController _stoneEaterController;

        public StoneEaterMechanic(StoneEaterController stoneEaterController)
        {
            _stoneEaterController = stoneEaterController;
        }

        public override MechanicType MechanicType
        {
            get { return MechanicType.StoneEater; }
        }

        public bool NeedToShowNextTask { get; set; }

        public override void Initialize()
        {
            base.Initialize();
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        /// <summary>
        /// Without the flag it completes at once; it never invokes onFieldChanged, so it never ends
        /// MechanicsController's pass early.
        /// </summary>
        public override IEnumerator Execute(Action onFieldChanged)
        {
            if (!NeedToShowNextTask)
            {
                IsCompleted = true;
                yield break;
            }

            bool isExecuting = true;
            _stoneEaterController.ShowNextTarget(() =>
                                 {
                                     isExecuting = false;
                                 });

            while (isExecuting)
            {
                yield return new UnityEngine.WaitForEndOfFrame();
            }

            // Clearing the flag makes later runs complete at once until it is set again.
            NeedToShowNextTask = false;
            IsCompleted = true;
        }
    }
}
