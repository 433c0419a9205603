/*
 * Each turn finds every cell whose generator is a Parrot generator, shuffles those generators with
 * the game's random source, and lets each one try to generate an item. If at least one of them
 * produced an item, it pauses half a second before completing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game.Mechanics
{
	public class ParrotGenerationMechanic : BaseMechanic
	{
		private readonly Field.IFieldModel _fieldModel;
		
		public ParrotGenerationMechanic(Field.IFieldModel fieldModel)
		{
			_fieldModel = fieldModel;
		}

		public override MechanicType MechanicType => MechanicType.ParrotGeneration;
		public override IEnumerator Execute()
		{
			List<ParrotGenerator> owlGenerators = new List<ParrotGenerator>();
			
			Field.Cell cell;

			Field.Cell[,] cells = _fieldModel.Cells;

			int row = cells.GetLength(0);
			int column = cells.GetLength(1);

			for (int i = 0; i < row; i++)
			{
				for (int j = 0; j < column; j++)
				{
					cell = cells[i, j];

					if (cell.Generator == null || cell.Generator.GeneratorType != GeneratorType.Parrot)
					{
						continue;
					}
					
					owlGenerators.Add(cell.Generator as ParrotGenerator);
				}
			}
			
			owlGenerators.ShuffleViaGameRandom();

			bool isGenerated = false;
			
			// Every generator is tried even after one succeeds; isGenerated only records whether
			// any attempt returned an item.
			foreach (ParrotGenerator generator in owlGenerators)
			{
				BaseItem item = generator.TryToGenerate(null);

				isGenerated = item != null || isGenerated;
			}

			if (isGenerated)
			{
				yield return new WaitForSeconds(0.5f);
			}
			IsCompleted = true;
		}
		
	}
}
