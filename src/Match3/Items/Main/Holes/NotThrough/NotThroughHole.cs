/*
 * A concrete hole with the NotThroughHole id and no task; all of its behavior comes from Hole.
 */
using Scenes.Match3.Items;
using Scenes.Match3.Tasks;

namespace Match3.Items.Main.Holes.NotThrough
{
    public class NotThroughHole : Hole
    {
        public override ItemId ItemId => ItemId.NotThroughHole;

        public override TaskId TaskId => TaskId.None;
    }
}
