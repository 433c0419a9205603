/*
 * Lets every bug generator on the field try to spawn a bug once per turn, in a shuffled order.
 * Generators are collected by scanning all cells, shuffled with the match-3 random source, and
 * each is called with null settings. If at least one returned a bug, onFieldChanged is invoked and
 * the coroutine pauses half a second before marking itself complete.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Game_Legacy.GameField;
using UnityEngine;

namespace Game_Legacy.Mechanics
{
    public class BugGenerationMechanic : BaseMechanic
    {
        private readonly IField _field;

        #region IMechanic implementation

        public override MechanicType MechanicType { get { return MechanicType.BugGeneration; } }

        public BugGenerationMechanic(IField field)
        {
            _field = field;
        }

        public override IEnumerator Execute(Action onFieldChanged)
        {
            var bugGenerators = new List<BugGenerator>();

            var cells = _field.Cells;
            for (int row = 0; row < cells.GetLength(0); row++)
            {
                for (int column = 0; column < cells.GetLength(1); column++)
                {
                    var cell = cells[row, column];

                    if (cell.Generator != null &&
                        cell.Generator.GeneratorType == GeneratorType.Bug)
                    {
                        bugGenerators.Add(cell.Generator as BugGenerator);
                    }
                }
            }

            bugGenerators.Match3RandomShuffle();

            bool isGenerated = false;
            foreach (var generator in bugGenerators)
            {
                var bug = generator.TryToGenerate(null);

                // Accumulates over the loop so that one success is remembered even if later
                // generators return null.
                isGenerated = bug != null || isGenerated;
            }

            if (isGenerated)
            {
                onFieldChanged.Invoke();

                yield return new WaitForSeconds(0.5f);
            }

            IsCompleted = true;
        }

        #endregion
    }
}
