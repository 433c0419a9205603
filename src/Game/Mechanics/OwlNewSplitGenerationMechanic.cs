/*
 * Lets every split owl generator that can currently generate try to place an owl, in an order
 * shuffled with the game's random source. The current Owl task targets decide one setting: if any
 * target has no colour, every generator is told that an uncoloured owl is needed. onFieldChanged
 * and a half-second pause follow only when at least one generator returned an item.
 */
using ColoredLevelTarget = LevelTarget;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Game.Moving;
using Sound;
using UnityEngine;
using Game.Field;
using Game.Task;

namespace Game.Mechanics
{
    public class OwlNewSplitGenerationMechanic : BaseMechanic
    {
        //--------------------------------------------------------------------------------------------------
        private readonly IFieldModel _fieldModel;
        private readonly ITaskController _taskController;

        //--------------------------------------------------------------------------------------------------
        public OwlNewSplitGenerationMechanic(IFieldModel fieldModel, ITaskController taskController)
        {
            _fieldModel = fieldModel;
            _taskController = taskController;
        }

        //--------------------------------------------------------------------------------------------------
        public override MechanicType MechanicType { get { return MechanicType.OwlNewSplitGeneration; } }

        //--------------------------------------------------------------------------------------------------
        public override IEnumerator Execute(System.Action onFieldChanged)
        {
            bool atLeastOneOwlWasGenerated = false;

            var allGenerators = _fieldModel.GetAllGenerators<OwlNewSplitGenerator>(GeneratorType.OwlNewSplit);
            var availableGenerators = allGenerators.Where(generator => generator.CanGenerate()).ToList();

            if (availableGenerators.Count > 0)
            {
                availableGenerators.ShuffleViaGameRandom();

                var ownColoredTargets = _taskController.GetCurrentTargetsOfType<ColoredLevelTarget>(TaskType.Owl);
                // One target with Color None is enough to turn the flag on; with no Owl targets at
                // all, Any returns false.
                var needsToGenerateOwlWithoutColor = ownColoredTargets.Any(target => target.Color == ItemColor.None);

                foreach (var generator in availableGenerators)
                {
                    // Every available generator is tried, even after one has succeeded; each gets
                    // its settings built from the same flag.
                    var item = generator.TryToGenerate(new OwlNewSplitGenerationSettings(needsToGenerateOwlWithoutColor));
                    // A non-null item means this generator placed an owl; once the flag is set it
                    // stays set for the rest of the loop.
                    if (item != null && !atLeastOneOwlWasGenerated)
                    {
                        atLeastOneOwlWasGenerated = true;
                    }
                }
            }

            if (atLeastOneOwlWasGenerated)
            {
                onFieldChanged?.Invoke();
                yield return new WaitForSeconds(0.5f);
            }

            IsCompleted = true;
        }
    }
}
