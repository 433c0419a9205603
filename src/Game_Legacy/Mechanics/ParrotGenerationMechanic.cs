/*
 * Finds every parrot generator on the field, lets each one try to produce an item in shuffled
 * order, and reports a field change if any of them produced one. Unlike the owl generation
 * mechanics, the wait after a successful round is a fixed 0.5 seconds rather than
 * MechanicManager.DROP_TIME. IsCompleted is set at the end either way.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Game_Legacy.GameField;

using Scenes.Match3.Fields;
using Scenes.Match3.Items;

using DrareRen.Match3;



namespace Game_Legacy.Mechanics {
    public class ParrotGenerationMechanic : BaseMechanic {

        private readonly IField _field;

        public ParrotGenerationMechanic(IField field) {
            _field = field;
        }

        public override MechanicType MechanicType => MechanicType.ParrotGeneration;
        
        public override IEnumerator Execute(Action onFieldChanged) {
            List<ParrotGenerator> owlGenerators = new List<ParrotGenerator>();
            
            Cell[,] cells = _field.Cells;
            int rowCount = cells.GetLength(0);
            int columnCount = cells.GetLength(1);

            for (int i = 0; i < rowCount; i++) {
                for (int j = 0; j < columnCount; j++) {
                    Cell cell = cells[i, j];
                    if (cell.Generator != null && cell.Generator.GeneratorType == GeneratorType.Parrot) {
                        owlGenerators.Add(cell.Generator as ParrotGenerator);
                    }
                }
            }

            owlGenerators.Match3RandomShuffle();
            
            bool isGenerated = false;
            foreach (ParrotGenerator generator in owlGenerators) {
                BaseItem item = generator.TryToGenerate();
                // TryToGenerate has already been called for this generator on the line above, so
                // all generators attempt even after one succeeds.
                isGenerated = item != null || isGenerated;
            }

            if (isGenerated) {
                onFieldChanged.Invoke();
                yield return new WaitForSeconds(0.5f);                
            }

            IsCompleted = true;
        }
    }
}
