/*
 * Runs every OwlNew split generator that can currently generate, in random order, with settings
 * derived from the level's owl tasks. Generators failing CanGenerate are filtered out first. If
 * none remain, the tasks are never read and the mechanic completes without a field change. Any
 * generated item triggers the field-changed callback and a DROP_TIME wait.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using Coroutines;
using Dto.Match3.Tasks;
using Game_Legacy.GameField;
using Game_Legacy.Tasks;
using Scenes.Match3.Items;
using Scenes.Match3.Tasks;

using Object = UnityEngine.Object;



namespace Game_Legacy.Mechanics {
    public class OwlNewSplitGenerationMechanic : BaseMechanic {
        
        private readonly IField _field;
        private readonly ITasksManager _tasksManager;
        
        public OwlNewSplitGenerationMechanic(IField field, ITasksManager tasksManager) {
            _field = field;
            _tasksManager = tasksManager;
        }
        
        public override MechanicType MechanicType => MechanicType.OwlNewSplitGeneration;
        
        public override IEnumerator Execute(Action onFieldChanged) {
            bool atLeastOneOwlWasGenerated = false;
            List<OwlNewSplitGenerator> allGenerators = _field.GetAllGenerators<OwlNewSplitGenerator>(GeneratorType.OwlNewSplit);
            List<OwlNewSplitGenerator> availableGenerators = allGenerators.Where(generator => generator.CanGenerate()).ToList();
            
            if (availableGenerators.Count > 0) {
                availableGenerators.Match3RandomShuffle();
                List<Task> tasks = _tasksManager.GetTasks(TaskId.Owl);
                // The flag is true when any Owl task has a SubType equal to the name of
                // ItemColor.Any, and the same value goes into the settings of every generator.
                bool isGenerateBlue = tasks.Any(target => target.SubType == ItemColor.Any.ToString());
                
                foreach (OwlNewSplitGenerator generator in availableGenerators) {
                    BaseItem item = generator.TryToGenerate(new OwlNewSplitGenerationSettings(isGenerateBlue));
                    // Every generator still gets its attempt after the first success; the flag
                    // only records that one happened.
                    if (item != null && !atLeastOneOwlWasGenerated) {
                        atLeastOneOwlWasGenerated = true;
                    }
                }
            }
            
            if (atLeastOneOwlWasGenerated) {
                onFieldChanged.Invoke();
                yield return new WaitForSeconds(MechanicManager.DROP_TIME);       
            }
            
            IsCompleted = true;
        }
    }
}
