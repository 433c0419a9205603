/*
 * Each turn asks the field's OwlNew generator base to generate. If that reports that something was
 * generated, it waits half a second before flagging the mechanic as complete.
 */
using System.Collections;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game.Mechanics
{
	public class OwlNewGenerationMechanic : BaseMechanic
	{
		private readonly Field.IFieldModel _fieldModel;
		
		public OwlNewGenerationMechanic(Field.IFieldModel fieldModel)
		{
			_fieldModel = fieldModel;
		}

		public override MechanicType MechanicType => MechanicType.OwlNewGeneration;

		public override IEnumerator Execute()
		{
			OwlNewGeneratorBase generatorBase = _fieldModel.GetGeneratorBase<OwlNewGeneratorBase>(GeneratorType.OwlNew);

			bool isGenerated = generatorBase.Generate();
			if (isGenerated)
			{
				yield return new WaitForSeconds(0.5f);
			}

			IsCompleted = true;
		}
	}
}
