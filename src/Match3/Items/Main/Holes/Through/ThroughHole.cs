/*
 * A concrete hole with the ThroughHole id and no task; all of its behavior comes from Hole.
 */
using Scenes.Match3.Items;
using Scenes.Match3.Tasks;

namespace Match3.Items.Main.Holes.Through
{
    public class ThroughHole : Hole
    {
        public override ItemId ItemId => ItemId.ThroughHole;

        public override TaskId TaskId => TaskId.None;
    }
}
