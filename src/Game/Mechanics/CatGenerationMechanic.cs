/*
 * Lets each cat generator that is not under blockers release a cat onto a random neighbouring
 * item, then waits until every cat has finished jumping out. Generators run in shuffled order.
 * Each one gathers candidate cells from the eight cells around it, keeping only the item types the
 * cat mechanic permits. A successful TryToGenerate starts a jump whose callback lowers
 * _jumpingCats.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Game.Field;
using UnityEngine;

namespace Game.Mechanics
{
    public class CatGenerationMechanic : BaseMechanic
    {
        private readonly IFieldModel _fieldModel;
        private readonly ICatMechanic _catMechanic;

        /// <summary>
        /// Count of jumps started and not yet finished. It is reset at the start of each run.
        /// </summary>
        private int _jumpingCats;
        
        public CatGenerationMechanic(IFieldModel fieldModel, ICatMechanic catMechanic)
        {
            _fieldModel = fieldModel;
            _catMechanic = catMechanic;
        }

        public override MechanicType MechanicType
        {
            get { return MechanicType.CatGeneration; }
        }

        public override IEnumerator Execute(Action onFieldChanged)
        {
            _jumpingCats = 0;
            List<CatGenerator> catGenerators = new List<CatGenerator>();
            Cell[,] cells = _fieldModel.Cells;
            int width = cells.GetLength(0);
            int height = cells.GetLength(1);
            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++)
                {
                    Cell cell = cells[i, j];
                    if (cell.Generator != null && cell.Generator.GeneratorType == GeneratorType.Cat && !cell.IsUnderBlockers())
                    {
                        catGenerators.Add(cell.Generator as CatGenerator);
                    }
                }
            }

            catGenerators.ShuffleViaGameRandom();

            // A generator with no eligible neighbour is skipped. TryToGenerate may also return
            // null, in which case no jump is started or awaited.
            foreach (CatGenerator catGenerator in catGenerators)
            {
                List<ItemCoords> availableCoords = GetAvailableCoordsForMove(catGenerator);
                if (availableCoords.Count == 0)
                {
                    continue;
                }
                
                ItemCoords targetCoord = availableCoords[GameRandom.Range(0, availableCoords.Count)];

                CatGenerationSettings settings = new CatGenerationSettings(targetCoord);
                BaseItem cat = catGenerator.TryToGenerate(settings);
                if (cat != null)
                {
                    Cat catItem = cat as Cat;
                    _jumpingCats++;
                    catItem.JumpFromBox(OnCatJumpFinished);
                }
            }
            
            // If no cat was generated, the counter is zero and this wait ends immediately.
            while (_jumpingCats > 0)
            {
                yield return new WaitForEndOfFrame();
            }
            
            IsCompleted = true;
        }

        private void OnCatJumpFinished()
        {
            _jumpingCats--;
        }

        private List<ItemCoords> GetAvailableCoordsForMove(CatGenerator generator)
        {
            ItemCoords generatorCoords = generator.Coords;
            List<ItemCoords> availableCoords = new List<ItemCoords>();
            // Both axes are bounded by the same IsCorrectCoord check, so neighbours off the field
            // are skipped. For a generator at (0, 0), only (1, 0), (0, 1) and (1, 1) remain.
            for (int i = generatorCoords.I - 1; i <= generatorCoords.I + 1; i++)
            {
                if (!_fieldModel.IsCorrectCoord(i))
                {
                    continue;
                }
                
                for(int j = generatorCoords.J - 1; j <= generatorCoords.J + 1; j++)
                {
                    // The generator's own cell is excluded.
                    if (!_fieldModel.IsCorrectCoord(j) || (i == generatorCoords.I && j == generatorCoords.J))
                    {
                        continue;
                    }

                    Cell currentCell = _fieldModel.GetCell(i, j);
                    // A neighbour qualifies only if it holds an item of a permitted type, is not a
                    // hole and has no blockers over it.
                    if (currentCell.Item == null || currentCell.IsAnyHole() || currentCell.IsUnderBlockers() ||
                        !_catMechanic.GetAvailableMainItemsForMove().Contains(currentCell.Item.ItemType))
                    {
                        continue;
                    }
                    
                    availableCoords.Add(currentCell.Item.Coords);
                }
            }


            return availableCoords;
        }
    }
}
