/*
 * Signal carrying the new edge and its EdgeType.
 */
using Scenes.Match3.Items.Edges;
using DrareRen.Match3;
using Zenject;

namespace Scenes.Match3.Items.Edges.Signals
{
    public class EdgeHasBeenCreated : Signal<EdgeHasBeenCreated, IEdge, EdgeType>
    {
    }
}
