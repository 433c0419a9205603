/*
 * Asks the field for its OwlNew generator and runs one generation step. When Generate reports that
 * something was created, the field-changed callback fires and the coroutine waits
 * MechanicManager.DROP_TIME before marking the mechanic completed; otherwise it completes at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Game_Legacy.GameField;



namespace Game_Legacy.Mechanics {
    public class OwlNewGenerationMechanic : BaseMechanic {
        
        private readonly IField _field;
        
        public OwlNewGenerationMechanic(IField field) {
            _field = field;
        }
        
        public override MechanicType MechanicType => MechanicType.OwlNewGeneration;
        
        public override IEnumerator Execute(Action onFieldChanged) {
            OwlNewGeneratorBase owlGenerator = _field.GetGeneratorBase<OwlNewGeneratorBase>(GeneratorType.OwlNew);

            bool isGenerated = owlGenerator.Generate();
            
            if (isGenerated) {
                onFieldChanged.Invoke();
                yield return new WaitForSeconds(MechanicManager.DROP_TIME);                
            }
            
            IsCompleted = true;
        }
    }
}
