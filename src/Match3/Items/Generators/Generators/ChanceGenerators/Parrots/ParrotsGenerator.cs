/*
 * Binds the shared chance generator to parrots: it spawns Parrot items, reports itself as the
 * Parrot generator, and looks at the Parrot task for stopping.
 */
using Match3.Damage.Signals;
using Match3.Fields;
using Match3.Models.Seasons.Levels.Generators.Cells.Classic.Chancable.Parrots;
using Match3.Tasks.Signals;
using Models.Roots.Players.Scenes.Match3;
using Scenes.Match3.Items;
using Scenes.Match3.Items.Signals;
using Scenes.Match3.Tasks;

namespace Match3.Items.Generators.Generators.ChanceGenerators.Parrots
{
    public class ParrotsGenerator : ChanceGenerator<ParrotsGeneratorModel>
    {
        /// <summary>
        /// Every dependency goes straight to the base, which also subscribes to the destroyed-item
        /// signal to count destroyed tiles.
        /// </summary>
        public ParrotsGenerator(Field field, TasksModel tasksModel, ItemHasBeenDestroyed itemHasBeenDestroyed,
            CheckTaskForItem checkTaskForItem, ReleaseItem releaseItem)
            : base(field, tasksModel, itemHasBeenDestroyed, checkTaskForItem, releaseItem)
        {
        }

        public override GeneratorId GeneratorId => GeneratorId.Parrot;

        protected override ItemId ItemId => ItemId.Parrot;

        protected override TaskId TaskId => TaskId.Parrot;
    }
}
