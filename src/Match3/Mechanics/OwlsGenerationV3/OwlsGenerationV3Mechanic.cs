/*
 * Lets each OwlV3 generator whose CanGenerate is true try to create an owl, in shuffled order.
 * Before generating, it reads the current Owl tasks. If any target's SubType is the name of
 * ItemColor.Any, every generator receives params with needGenerateAnySuperOwl set. When at least
 * one owl was created it raises onFieldChanged and waits 0.9 seconds, and IsCompleted is set on
 * every path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using global::Models.Roots.Players.Scenes.Match3;
using Match3.Items;
using Match3.Items.Generators.Generators.ChanceGenerators.Owls.V3;
using Match3.Tasks;
using Scenes.Match3.Items;
using Scenes.Match3.Tasks;
using Utils;
using Utils.Extensions.Lists;
using Match3.Fields;
using Match3.Fields.Cells;
using UnityEngine;
using GeneratorId = Match3.Items.Generators.GeneratorId;

namespace Match3.Mechanics.OwlsGenerationV3
{
    using ItemColor = global::Scenes.Match3.Items.ItemColor;

    public class OwlsGenerationV3Mechanic : Mechanic
    {
        private readonly Field _field;
        private readonly TasksModel _tasksModel;

        public OwlsGenerationV3Mechanic(Field field, TasksModel tasksModel)
        {
            _field = field;
            _tasksModel = tasksModel;
        }

        public override MechanicId MechanicId => Mechanics.MechanicId.OwlsGenerationV3;

        public override IEnumerator Execute(Action onFieldChanged)
        {
            var atLeastOneOwlWasGenerated = false;
            
            var allGenerators = _field.GetAllGenerators<OwlsGeneratorV3>(GeneratorId.OwlV3);
            // Generators that cannot generate are dropped first, so the shuffle and the task
            // lookup only happen when at least one remains.
            var availableGenerators = allGenerators.Where(generator => generator.CanGenerate()).ToList();
                
            if (availableGenerators.Count > 0)
            {
                availableGenerators.Match3RandomShuffle();
                
                var owlsTargets = _tasksModel.GetCurrentTasks(TaskId.Owl);
                // SubType is compared as a string against the enum name, so a target whose SubType
                // is "Any" makes this true.
                var needGenerateAnySuperOwl = owlsTargets.Any(
                    target => target.SubType == ItemColor.Any.ToString());

                foreach (var generator in availableGenerators)
                {
                    var item = generator.TryToGenerate(new OwlsGeneratorV3Params(needGenerateAnySuperOwl));
                    // Later generators still run after the first success; the flag only records
                    // that one succeeded.
                    if (item != null && !atLeastOneOwlWasGenerated)
                    {
                        atLeastOneOwlWasGenerated = true;
                    }
                }
            }
            
            if (atLeastOneOwlWasGenerated)
            {
                onFieldChanged();
                yield return new WaitForSeconds(0.9f);
            }
            
            IsCompleted = true;
        }
    }
}
