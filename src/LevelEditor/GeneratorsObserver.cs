/*
 * Keeps the current level model in step with the editor when a generator item is removed from the
 * field. The handler is attached to the generator-removed signal in Initialize and detached in
 * Dispose. Each removal deletes, from one generator list of LevelManager.Level, the entries whose
 * coordinates equal the removed cell. The list is chosen by the item id.
 */
using LevelEditor.Signals;
using Match3.Models.Seasons.Levels.Generators.Cells.Cages.Chains;
using Match3.Models.Seasons.Levels.Generators.Cells.Cages.Chains.Bags;
using Match3.Models.Seasons.Levels.Generators.Cells.Cages.Chains.Pigs;
using Match3.Models.Seasons.Levels.Generators.Cells.Cages.SimpleChains;
using Match3.Models.Seasons.Levels.Generators.Cells.Cages.TwoAreas;
using Match3.Models.Seasons.Levels.Generators.Cells.Classic.Bugs;
using Match3.Models.Seasons.Levels.Generators.Cells.Classic.Chancable.Ball;
using Match3.Models.Seasons.Levels.Generators.Cells.Classic.Chancable.Cats;
using Match3.Models.Seasons.Levels.Generators.Cells.Classic.Chancable.Decoys;
using Match3.Models.Seasons.Levels.Generators.Cells.Classic.Chancable.Owls.New.V1;
using Match3.Models.Seasons.Levels.Generators.Cells.Classic.Chancable.Owls.New.V2;
using Match3.Models.Seasons.Levels.Generators.Cells.Classic.Chancable.Owls.V3;
using Match3.Models.Seasons.Levels.Generators.Cells.Classic.Chancable.Parrots;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using System;
using Zenject;

namespace LevelEditor
{
    public class GeneratorsObserver: IInitializable, IDisposable
    {
        private GeneratorRemovedSignal _generatorRemovedSignal;

        public GeneratorsObserver(GeneratorRemovedSignal generatorRemovedSignal)
        {
            _generatorRemovedSignal = generatorRemovedSignal;
        }

        public void Initialize()
        {
            _generatorRemovedSignal += OnGeneratorRemoved;
        }

        public void Dispose() 
        {
            _generatorRemovedSignal -= OnGeneratorRemoved;
        }


        private void OnGeneratorRemoved(ItemId itemId, Coords coords)
        {
            // Only four item ids are handled, and OwlGenerator maps to the V3 owl list alone.
            switch (itemId)
            {
                case ItemId.ParrotGenerator:
                    // RemoveAll drops every entry at those coordinates, and does nothing if none
                    // match.
                    LevelManager.Level.Generators.ParrotGenerators.RemoveAll(g => g.Coords == coords);
                    break;
                case ItemId.CatBox:
                    LevelManager.Level.Generators.CatsGenerators.RemoveAll(g => g.Coords == coords);
                    break;
                case ItemId.BugGenerator:
                    LevelManager.Level.Generators.BugsGenerators.RemoveAll(g => g.Coords == coords);
                    break;
                case ItemId.OwlGenerator:
                    LevelManager.Level.Generators.OwlGeneratorsV3.RemoveAll(g => g.Coords == coords);
                    break;
                default:
                    // Any other item id throws with the id's name as the message, so a new
                    // generator type sent through this signal needs its own case here.
                    throw new Exception(itemId.ToString());
            }
        }
    }
}
