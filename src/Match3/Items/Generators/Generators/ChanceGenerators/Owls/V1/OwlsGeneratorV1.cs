/*
 * Binds the shared chance generator to owls: it turns a tile or bomb into an Owl item, reports
 * itself as the OwlV1 generator, and looks at the Owl task when the level stops generating once
 * that task is complete.
 */
using Match3.Damage.Signals;
using Match3.Fields;
using Match3.Models.Seasons.Levels.Generators.Cells.Classic.Chancable.Owls.V1;
using Match3.Tasks.Signals;
using Models.Roots.Players.Scenes.Match3;
using Scenes.Match3.Items;
using Scenes.Match3.Items.Signals;
using Scenes.Match3.Tasks;

namespace Match3.Items.Generators.Generators.ChanceGenerators.Owls.V1
{
    public class OwlsGeneratorV1 : ChanceGenerator<OwlsGeneratorV1Model>
    {
        public OwlsGeneratorV1(Field field, TasksModel tasksModel, ItemHasBeenDestroyed itemHasBeenDestroyed,
            CheckTaskForItem checkTaskForItem, ReleaseItem releaseItem)
            : base(field, tasksModel, itemHasBeenDestroyed, checkTaskForItem, releaseItem)
        {
        }

        public override GeneratorId GeneratorId => GeneratorId.OwlV1;

        protected override ItemId ItemId => ItemId.Owl;

        protected override TaskId TaskId => TaskId.Owl;
    }
}
