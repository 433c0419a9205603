/*
 * Finds every owl generator on the field and lets each one try to produce an item, in an order
 * shuffled by Match3RandomShuffle. The field-changed callback runs only if at least one attempt
 * succeeded. After a successful round the coroutine waits MechanicManager.DROP_TIME for the new
 * items to drop. IsCompleted is set whether or not anything was generated.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Game_Legacy.GameField;

using Scenes.Match3.Fields;



namespace Game_Legacy.Mechanics {
    public class OwlGenerationMechanic : BaseMechanic {

        private readonly IField _field;

        public OwlGenerationMechanic(IField field) {
            _field = field;
        }

        public override MechanicType MechanicType => MechanicType.OwlGeneration;

        public override System.Collections.IEnumerator Execute(Action onFieldChanged) {
            List<OwlGenerator> owlGenerators = new List<OwlGenerator>();
            
            Cell[,] cells = _field.Cells;
            int rowCount = cells.GetLength(0);
            int columnCount = cells.GetLength(1);

            for (int i = 0; i < rowCount; i++) {
                for (int j = 0; j < columnCount; j++) {
                    Cell cell = cells[i, j];
                    if (cell.Generator != null && cell.Generator.GeneratorType == GeneratorType.Owl) {
                        owlGenerators.Add(cell.Generator as OwlGenerator);
                    }
                }
            }
            
            owlGenerators.Match3RandomShuffle();
            
            bool isGenerated = false;
            foreach (OwlGenerator owlGenerator in owlGenerators) {
                BaseItem item = owlGenerator.TryToGenerate();
                // TryToGenerate has already run on the line above, so every generator gets its
                // attempt even after one succeeds; the flag only records whether any attempt
                // returned an item.
                isGenerated = item != null || isGenerated;
            }

            if (isGenerated) {
                onFieldChanged.Invoke();
                yield return new WaitForSeconds(MechanicManager.DROP_TIME);                
            }

            IsCompleted = true;
        }
    }
}
