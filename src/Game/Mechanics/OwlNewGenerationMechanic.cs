/*
 * Runs the single OwlNew generator that the field model returns. Generate reports whether it
 * produced anything, and only then is onFieldChanged raised and a half-second pause taken. The
 * step is marked completed either way.
 */
using System.Collections;
using System.Collections.Generic;
using Game.Moving;
using Sound;
using UnityEngine;
using Game.Field;
using Game.Task;

namespace Game.Mechanics
{
    public class OwlNewGenerationMechanic : BaseMechanic
    {
        //--------------------------------------------------------------------------------------------------
        private readonly IFieldModel _fieldModel;

        //--------------------------------------------------------------------------------------------------
        public OwlNewGenerationMechanic(IFieldModel fieldModel)
        {
            _fieldModel                 = fieldModel;
        }

        //--------------------------------------------------------------------------------------------------
        public override MechanicType MechanicType { get { return MechanicType.OwlNewGeneration; } }

        //--------------------------------------------------------------------------------------------------
        public override IEnumerator Execute(System.Action onFieldChanged)
        {
            var generator = _fieldModel.GetGeneratorBase<OwlNewGeneratorBase>(GeneratorType.OwlNew);
            var isGenerated = generator.Generate();

            if (isGenerated)
            {
                onFieldChanged?.Invoke();
                // The pause happens only when something was generated, so turns without a new owl
                // take no extra time.
                yield return new WaitForSeconds(0.5f);
            }

            IsCompleted = true;
        }
    }
}
