/*
 * Base for items on a cell edge: every subclass's setup announces the edge and its model's
 * EdgeType through the EdgeHasBeenCreated signal.
 */
using Match3.Items;
using Scenes.Match3.Items.Edges;
using Scenes.Match3.Items.Edges.Signals;
using Scenes.Match3.Tasks;
using DrareRen.Match3;
using Utils.Extensions;
using Zenject;

namespace Scenes.Match3.Items.Edges
{
    public abstract class Edge : Item, IEdge
    {
        [Inject] private readonly EdgeHasBeenCreated _edgeHasBeenCreated = null;

        /// <summary>
        /// Portal returns true and Beam returns false.
        /// </summary>
        public abstract bool IsPortable { get; }

        protected override void Setup(CreatingMoment creatingMoment)
        {
            base.Setup(creatingMoment);
            _edgeHasBeenCreated.Fire(this, _itemModel.GetParam("EdgeType").Value.ToEnum<EdgeType>());
        }
    }
}
